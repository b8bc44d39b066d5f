/*
 * A card slot shown for an action card during play. While its card is Played, has sync time left
 * and the game mode is running, Update fades the card image and name in as the sync time drops.
 * Activate marks the slot in use, makes both fully transparent and refreshes. Refresh clears the
 * deploy timer text and fill only for inactive slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIActionController : CFPTUICardController
{
    public bool IsActivated { get; protected set; }

    public bool IsPaused
    {
        get
        {
            // Paused means a current game mode exists but has not started; with no game mode this
            // reads false, so the fade keeps running.
            return Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode
                && !Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted;
        }
    }

    protected override void LoadControllers()
    {
        base.LoadControllers();
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        // Only inactive slots get their deploy timer and fill cleared, so an activated slot keeps
        // what its deploy controller shows.
        if (DeployController != null && !IsActivated)
        {
            if (DeployController.Timer != null)
            {
                DeployController.Timer.text = string.Empty;
            }

            if (DeployController.FillImage != null)
            {
                DeployController.FillImage.fillAmount = 0f;
            }
        }
    }

    protected void Update()
    {
        if (GameCard != null && GameCard.State == CFPTGameCardState.Played && GameCard.CurrentSyncTime > 0f && !IsPaused)
        {
            // Example: MaxSyncTime 4 and CurrentSyncTime 1 give alpha 0.75, so the card grows more
            // opaque as sync time counts down.
            float ratio = 1f - (GameCard.CurrentSyncTime / GameCard.LevelData.MaxSyncTime);

            if (CardImage != null)
            {
                CardImage.color = new Color(CardImage.color.r, CardImage.color.g, CardImage.color.b, ratio);
            }

            if (CardName != null)
            {
                CardName.color = new Color(CardName.color.r, CardName.color.g, CardName.color.b, ratio);
            }
        }
    }

    public void Activate(bool activate)
    {
        IsActivated = activate;

        if (CardImage != null)
        {
            // Resetting alpha to zero lets Update fade the new card in from invisible.
            CardImage.color = new Color(CardImage.color.r, CardImage.color.g, CardImage.color.b, 0f);
        }

        if (CardName != null)
        {
            CardName.color = new Color(CardName.color.r, CardName.color.g, CardName.color.b, 0f);
        }

        Refresh();
    }
}
