/*
 * Tutorial step tied to the first player's card lifecycle. When the step data waits for an event,
 * playing a card shows the step and deploying a card succeeds it. A tap while the step is shown
 * also succeeds it, and with SuccessOnShow the step succeeds as soon as it is shown.
 */
using UnityEngine;

public class CFPTUIGameTutorialWaitForCardDeployedStep : CFPTGameTutorialStep
{
    public bool SuccessOnShow;
    
    protected override void BindEvents()
    {
        base.BindEvents();

        CFPTGameCard.OnGameCardDeployed += CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardPlayed += CFPTGameCard_OnGameCardPlayed;
    }

    protected override void UnBindEvents()
    {
        CFPTGameCard.OnGameCardDeployed -= CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardPlayed -= CFPTGameCard_OnGameCardPlayed;

        base.UnBindEvents();
    }

    protected override void Show()
    {
        base.Show();
        
        if (SuccessOnShow)
        {
            Success();
        }
    }

    public void Tap()
    {
        if (IsStarted && IsShowed)
        {
            Success();
        }
    }
    
    protected void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard)
    {
        // Only Player01's cards count, and only when WaitForEventToShow is set; without it the
        // step advances by tap or SuccessOnShow.
        if (IsStarted && Data != null && Data.WaitForEventToShow && gameCard != null && gameCard.PlayerController != null
            && gameCard.PlayerController.Id == PlayerControllerId.Player01)
        {
            Success();
        }
    }

    protected void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard)
    {
        // The IsShowed check stops a second played card from showing the step again.
        if (IsStarted && !IsShowed && Data != null && Data.WaitForEventToShow && gameCard != null && gameCard.PlayerController != null
            && gameCard.PlayerController.Id == PlayerControllerId.Player01)
        {
            Show();
        }
    }
}
