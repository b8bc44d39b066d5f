using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Listens for card deploy checks and, once started, cancels up to the level amount of cancellable
/// cards from other players, then finishes itself when the count runs out. Activate subscribes to
/// the static deploy event and FinishAction unsubscribes; the count is read at StartAction.
/// </summary>
public class CFPTCancelNextSpellGameAction : CFPTGameAction
{
    public List<CFPTPlayerController> OpponentPlayers;
    protected float currentAmount;

    public override void Activate()
    {
        base.Activate();

        CFPTGameCard.OnGameCardCheckDeploy += CFPTGameCard_OnGameCardCheckDeploy;
        OpponentPlayers = GetOpponentPlayers();
    }

    public override void StartAction()
    {
        base.StartAction();

        currentAmount = GetAmount();
    }

    public override void FinishAction()
    {
        CFPTGameCard.OnGameCardCheckDeploy -= CFPTGameCard_OnGameCardCheckDeploy;
        base.FinishAction();
    }

    protected void CFPTGameCard_OnGameCardCheckDeploy(CFPTGameCard gameCard)
    {
        if (gameCard != null && PlayerController != null && gameCard.PlayerController.Id != PlayerController.Id && IsStarted && !IsCancelled && currentAmount > 0 && gameCard.CanBeCancelled())
        {
            gameCard.Cancel();

            // Example: an amount of 2 cancels two opposing cards; the second decrement reaches 0
            // and finishes the action.
            currentAmount--;

            if (currentAmount <= 0)
            {
                FinishAction();
            }
        }
    }
}
