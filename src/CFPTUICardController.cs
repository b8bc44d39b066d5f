/*
 * Drives the in-match card view. It holds a game card and passes it to optional deploy, cost,
 * lifetime, health and attack-cast sub-controllers, skipping any that are unassigned.
 * SetNewGameCard stores the card and the inherited card and level data, hands the card to each
 * child, shows the container and refreshes. Refresh switches between the deploy timer and the
 * inherited CardDeployTime element by card state, then refreshes the other children. The four card
 * events are static, so each instance refreshes whenever any card is played, discarded, deployed
 * or destroyed, not only its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICardController : CFPTUICardBaseController
{
    public CFPTUICardDeployController DeployController;
    public CFPTUICardCostController CostController;
    public CFPTUICardLifetimeController LifetimeController;
    public CFPTUICardHealthController HealthController;
    public CFPTUICardAttackCastController AttackCastController;

    /// <summary>
    /// Set only through SetNewGameCard. InitControllers passes whatever value it holds at that
    /// point, which is null if no card has been assigned yet.
    /// </summary>
    public CFPTGameCard GameCard { get; protected set; }

    public bool HideCardOnPlay;
    public GameObject CardContainer;

    protected override void LoadControllers()
    {
        base.LoadControllers();
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        // The deploy child gets Init before the card, while the others get the card first and then
        // Init, so their Init already sees it.
        if (DeployController != null)
        {
            DeployController.Init();
            DeployController.SetNewGameCard(GameCard);
        }

        if (CostController != null)
        {
            CostController.GameCard = GameCard;
            CostController.Init();
        }

        if (AttackCastController != null)
        {
            AttackCastController.GameCard = GameCard;
            AttackCastController.Init();
        }

        if (HealthController != null)
        {
            HealthController.GameCard = GameCard;
            HealthController.Init();
        }

        if (LifetimeController != null)
        {
            LifetimeController.GameCard = GameCard;
            LifetimeController.Init();
        }
    }

    protected override void BindEvents()
    {
        base.BindEvents();
        // These handlers are added to static events, so the matching removals in UnBindEvents are
        // what stop a torn-down instance from still being called.
        CFPTGameCard.OnGameCardPlayed += CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardDiscarded += CFPTGameCard_OnGameCardDiscarded;
        CFPTGameCard.OnGameCardDeployed += CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
    }

    protected override void UnBindEvents()
    {
        CFPTGameCard.OnGameCardPlayed -= CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardDiscarded -= CFPTGameCard_OnGameCardDiscarded;
        CFPTGameCard.OnGameCardDeployed -= CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;
        base.UnBindEvents();
    }

    public override void Refresh()
    {
        base.Refresh();

        if (GameCard != null)
        {
            if (DeployController != null)
            {
                // Only a played card shows and runs the deploy timer; Activate(true) lets the
                // timer's own Update refresh it every frame. In any other state the timer is
                // hidden and stopped, and CardDeployTime is shown in its place.
                if (GameCard.State == CFPTGameCardState.Played)
                {
                    DeployController.gameObject.SetActive(true);
                    DeployController.Activate(true);
                    if (CardDeployTime != null)
                    {
                        CardDeployTime.gameObject.SetActive(false);
                    }
                }
                else
                {
                    DeployController.gameObject.SetActive(false);
                    DeployController.Activate(false);

                    if (CardDeployTime != null)
                    {
                        CardDeployTime.gameObject.SetActive(true);
                    }
                }
            }

            // LifetimeController is not refreshed here; its own Update refreshes it every frame
            // once initialized.
            if (AttackCastController != null)
            {
                AttackCastController.Refresh();
            }

            if (HealthController != null)
            {
                HealthController.Refresh();
            }

            if (CostController != null)
            {
                CostController.Refresh();
            }
        }
    }

    public void SetNewGameCard(CFPTGameCard gameCard)
    {
        // A null argument keeps the previous GameCard, and that previous card is still pushed to
        // every child below. Card and level data are copied only when present, so missing data
        // leaves the earlier values in place.
        if (gameCard != null)
        {
            GameCard = gameCard;

            if (gameCard.CardData != null)
            {
                cardData = gameCard.CardData;
            }

            if (gameCard.LevelData != null)
            {
                cardLevelData = gameCard.LevelData;
            }
        }

        if (DeployController != null)
        {
            DeployController.SetNewGameCard(GameCard);
        }

        if (CostController != null)
        {
            CostController.SetNewGameCard(GameCard);
        }

        if (LifetimeController != null)
        {
            LifetimeController.SetNewGameCard(GameCard);
        }

        if (AttackCastController != null)
        {
            AttackCastController.SetNewGameCard(GameCard);
        }

        if (HealthController != null)
        {
            HealthController.SetNewGameCard(GameCard);
        }

        // The container is shown before the refresh so the newly assigned card is visible.
        ShowCard();
        Refresh();
    }


    protected void ShowCard()
    {
        if (CardContainer != null)
        {
            CardContainer.SetActive(true);
        }
    }

    protected void HideCard()
    {
        if (CardContainer != null)
        {
            CardContainer.SetActive(false);
        }
    }

    /// <summary>
    /// The gameCard argument is ignored, so every card event triggers a full Refresh of this view.
    /// </summary>
    protected virtual void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard)
    {
        Refresh();
    }

    protected virtual void CFPTGameCard_OnGameCardDiscarded(CFPTGameCard gameCard)
    {
        Refresh();
    }

    protected virtual void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption)
    {
        Refresh();
    }

    protected virtual void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard)
    {
        Refresh();
    }
}
