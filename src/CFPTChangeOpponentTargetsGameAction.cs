using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overrides the targeting of every card held by each opponent while the action is started, and
/// removes that override on restore. Each change is registered under this card's id, so restoring
/// removes only this action's entry and leaves overrides from other cards in place. The opponent
/// list is taken at Activate and the change is made on first start. The restore walks each
/// opponent's current card list again rather than a stored one.
/// </summary>
public class CFPTChangeOpponentTargetsGameAction : CFPTGameAction
{
    protected List<CFPTPlayerController> OpponentPlayers;
    public CFPTCardTargets newCardTargets;

    public override void Activate()
    {
        // Taken before base.Activate. A non-empty list implies GameCard had an owner, and the
        // later CardId reads rely on that.
        OpponentPlayers = GetOpponentPlayers();
        base.Activate();
    }

    public override void StartAction()
    {
        // Done before base.StartAction marks the action started, so a second start does not stack
        // another override.
        if (!IsStarted)
        {
            ChangeAllCardsTarget(newCardTargets);
        }

        base.StartAction();
    }

    protected override void RestoreAction()
    {
        base.RestoreAction();

        RestoreAllCardsTarget();
    }

    protected void ChangeAllCardsTarget(CFPTCardTargets newCardTargets)
    {
        if (OpponentPlayers != null && OpponentPlayers.Count > 0)
        {
            string gameActionCardId = GameCard.CardId;

            foreach (CFPTPlayerController opponentPlayer in OpponentPlayers)
            {
                if (opponentPlayer != null)
                {
                    List<CFPTGameCard> cards = opponentPlayer.GetAllCards();

                    if (cards != null && cards.Count > 0)
                    {
                        foreach (CFPTGameCard gameCard in cards)
                        {
                            if (gameCard != null)
                            {
                                gameCard.AddModifiedTarget(gameActionCardId, newCardTargets);
                            }
                        }
                    }
                }
            }
        }
    }

    protected void RestoreAllCardsTarget()
    {
        if (OpponentPlayers != null && OpponentPlayers.Count > 0)
        {
            string gameActionCardId = GameCard.CardId;

            foreach (CFPTPlayerController opponentPlayer in OpponentPlayers)
            {
                if (opponentPlayer != null)
                {
                    List<CFPTGameCard> cards = opponentPlayer.GetAllCards();

                    if (cards != null && cards.Count > 0)
                    {
                        foreach (CFPTGameCard gameCard in cards)
                        {
                            if (gameCard != null)
                            {
                                gameCard.RemoveModifiedTarget(gameActionCardId);
                            }
                        }
                    }
                }
            }
        }
    }
}
