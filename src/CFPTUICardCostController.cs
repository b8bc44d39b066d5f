/*
 * Shows a card's cost as a number. While the player cannot yet afford the card, it also shows a
 * fill image whose amount tracks current mana over cost. Update calls Refresh every frame once
 * initialized; Refresh rereads mana from the card's player data, rereads the cost, decides
 * activation and then draws.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICardCostController : UIController
{
    public CFPTGameCard GameCard;

    public Image CostImage;
    public Text CostNumber;

    public bool IsActivated { get; protected set; }

    /// <summary>
    /// Both values keep their last reading when the card, its level data or the player data chain
    /// is missing.
    /// </summary>
    protected float cardCost;
    protected float currentResource;

    protected override void LoadControllers()
    {
        base.LoadControllers();
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        UpdateCurrentResource();
    }


    public override void Refresh()
    {
        base.Refresh();

        UpdateCurrentResource();

        if (GameCard != null && GameCard.LevelData != null)
        {
            cardCost = GameCard.CurrentCost;
        }

        UpdateActivatedState();

        if (CostImage != null)
        {
            CostImage.gameObject.SetActive(IsActivated);

            // The fill is mana over cost; for example, 3 mana against a cost of 5 gives 0.6. The
            // cost > 0 check keeps the division defined.
            if (IsActivated && currentResource >= 0 && cardCost > 0)
            {
                CostImage.overrideSprite = Singleton<CFPTCardManagerImpl>.Instance.GetCardSprite(GameCard.CardId, GameCard.LevelData.Level);
                CostImage.fillAmount = currentResource / cardCost;
            }
        }

        if (CostNumber != null)
        {
            // The number is written on every refresh, even while the fill image is hidden.
            CostNumber.text = cardCost.ToString();
        }
    }

    protected void Update()
    {
        if (IsInitialized)
        {
            Refresh();
        }
    }

    public void Activate(bool activate)
    {
        IsActivated = activate;
    }

    /// <summary>
    /// Reinitializing after the swap makes InitControllers reread mana for the new card.
    /// </summary>
    public void SetNewGameCard(CFPTGameCard gameCard)
    {
        GameCard = gameCard;
        Init();
    }

    protected void UpdateCurrentResource()
    {
        if (GameCard != null
            && GameCard.PlayerController != null
            && GameCard.PlayerController.Data != null
            && GameCard.PlayerController.Data.CurrentData != null)
        {
            currentResource = GameCard.PlayerController.Data.CurrentData.Mana;
        }
    }

    protected void UpdateActivatedState()
    {
        // The fill is shown only while the player's mana is still below the cost and the card is
        // not yet played (None) or Destroyed. Once the mana reaches the cost the image is hidden.
        if (cardCost > 0 && currentResource >= 0 && currentResource < cardCost
                   && GameCard != null && (GameCard.State == CFPTGameCardState.None || GameCard.State == CFPTGameCardState.Destroyed))
        {
            Activate(true);
        }
        else
        {
            Activate(false);
        }
    }
}
