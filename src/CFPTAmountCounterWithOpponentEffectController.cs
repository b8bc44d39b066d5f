/*
 * Narrows which actions an amount counter reacts to. ActionId must always match. Beyond that, the
 * action must either belong to this controller's player, which counts only when the counter is not
 * a negative-signed one, or list this player among its opponents, which is checked only when the
 * counter is unsigned or negative. So a "+" counter shows its owner's own actions, a "-" counter
 * shows actions aimed at its owner, and an unsigned counter accepts both.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTAmountCounterWithOpponentEffectController : CFPTAmountCounterGameActionEffectController {
    #region Class methods
    protected override bool IsValidGameAction(CFPTGameAction gameAction) {
        bool Result = false;
        bool IsGameActionInstance = (gameAction != null);
        bool ValidActionId = IsGameActionInstance
            && !string.IsNullOrEmpty(gameAction.ActionId)
            && !string.IsNullOrEmpty(this.ActionId)
            && gameAction.ActionId.Equals(this.ActionId);
        // The sign test drops the owner match for a "-" counter, so its own player's actions never
        // show there.
        bool ValidPlayerControllerId = (IsGameActionInstance
            && (!ShowSign || !this.IsNegative)
            && gameAction.PlayerController != null
            && this.PlayerController != null
            && gameAction.PlayerController.Id == this.PlayerController.Id);
        bool ValidOpponentPlayerControllerId = false;

        // Example: ShowSign true and IsNegative false skips this block, leaving only the owner
        // match.
        if(!ShowSign || IsNegative) {
            if(gameAction != null
                && this.PlayerController != null) {
                List<CFPTPlayerController> OpponentPlayers = null;
                CFPTRemoveOpponentManaGameAction OpponentManaGameAction;
                CFPTDamageGameAction DamageGameAction;

                if(gameAction is CFPTRemoveOpponentManaGameAction) {
                    OpponentManaGameAction = (CFPTRemoveOpponentManaGameAction)gameAction;
                    OpponentPlayers = OpponentManaGameAction.OpponentPlayers;
                    // For mana removal, the owner match also needs AddManaToCurrentPlayer; without
                    // it, only the opponent match can pass.
                    ValidPlayerControllerId = ValidPlayerControllerId && OpponentManaGameAction.AddManaToCurrentPlayer;
                } else if(gameAction is CFPTDamageGameAction) {
                    DamageGameAction = (CFPTDamageGameAction)gameAction;
                    OpponentPlayers = DamageGameAction.OpponentPlayers;
                }

                // Action types other than these two leave the list null and can pass only through
                // the owner match.
                if(OpponentPlayers != null && OpponentPlayers.Count > 0) {
                    foreach(CFPTPlayerController OpponentPlayer in OpponentPlayers) {
                        if(OpponentPlayer != null && OpponentPlayer.Id == this.PlayerController.Id) {
                            ValidOpponentPlayerControllerId = true;
                            break;
                        }
                    }
                }
            }
        }

        Result = IsGameActionInstance
            && ValidActionId
            && (ValidPlayerControllerId || ValidOpponentPlayerControllerId);

        return Result;
    }
    #endregion
}
