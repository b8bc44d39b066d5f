using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Applies the configured character state to every opponent instead of the owning player, keyed by
/// this card's id so that the restore removes only that entry. The base StartAction adds the state
/// on first start, and the base restore calls RemovePlayerState when the card's owner is still
/// present.
/// </summary>
public class CFPTChangeOpponentStateGameAction : CFPTChangePlayerStateGameAction
{
    public List<CFPTPlayerController> OpponentsPlayer;

    public override void Activate()
    {
        base.Activate();

        // Filled after base.Activate from GetOpponentPlayers, which returns null when the card has
        // no owner; in that case both overrides only log.
        OpponentsPlayer = GetOpponentPlayers();
    }

    protected override void AddPlayerState()
    {
        if (GameCard != null && OpponentsPlayer != null && OpponentsPlayer.Count > 0)
        {
            foreach (CFPTPlayerController opponentPlayer in OpponentsPlayer)
            {
                if (opponentPlayer != null)
                {
                    opponentPlayer.AddNewCharacterState(ChangePlayerStateTo, GameCard.CardId);
                }
            }
        }
        else
        {
            Debug.LogWarning("[CFPTDamageGameAction] There is no character to change state.");
        }
    }

    protected override void RemovePlayerState()
    {
        if (GameCard != null && OpponentsPlayer != null && OpponentsPlayer.Count > 0)
        {
            foreach (CFPTPlayerController opponentPlayer in OpponentsPlayer)
            {
                if (opponentPlayer != null)
                {
                    opponentPlayer.RemoveCharacterState(GameCard.CardId);
                }
            }
        }
        else
        {
            Debug.LogWarning("[CFPTDamageGameAction] There is no character to change state.");
        }
    }
}
