/*
 * Tutorial step that ends when one of the first player's cards is destroyed. A played card shows
 * the step if it is not already shown, and a destroyed card succeeds it whether or not it was
 * shown. SuccessOnShow ends the step as soon as it is shown.
 */
using UnityEngine;

public class CFPTUIGameTutorialWaitForCardDestroyedStep : CFPTGameTutorialStep
{
    public bool SuccessOnShow;

    protected override void BindEvents()
    {
        base.BindEvents();

        CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
        CFPTGameCard.OnGameCardPlayed += CFPTGameCard_OnGameCardPlayed;
    }

    protected override void UnBindEvents()
    {
        CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;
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
        // With SuccessOnShow the step already succeeded in Show, so taps are ignored.
        if (IsStarted && IsShowed && !SuccessOnShow)
        {
            Success();
        }
    }

    protected void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption)
    {
        // Unlike the deploy-waiting step, WaitForEventToShow is not checked, and destruction by
        // interruption counts too.
        if (IsStarted && Data != null && gameCard != null && gameCard.PlayerController != null
            && gameCard.PlayerController.Id == PlayerControllerId.Player01)
        {
            Success();
        }
    }

    protected void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard)
    {
        if (IsStarted && !IsShowed && Data != null && gameCard != null && gameCard.PlayerController != null
            && gameCard.PlayerController.Id == PlayerControllerId.Player01)
        {
            Show();
        }
    }
}
