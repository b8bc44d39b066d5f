/*
 * Plays particles on a player who is hit by damage. Only a CFPTDamageGameAction with a matching
 * ActionId whose OpponentPlayers list holds this controller's player is accepted; the acting
 * player never matches. Start is not overridden, so nothing happens until the first update. Each
 * update then restarts the particles, and finish hides them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTDamageOverTimeEffectController : CFPTGameActionEffectController {
	#region Inspector properties
	public ParticleSystem particles;
	#endregion
    #region Class methods
    protected override bool IsValidGameAction(CFPTGameAction gameAction) {
		bool Result = false;
		bool IsGameActionInstance = (gameAction!=null);
		bool ValidActionId = IsGameActionInstance 
			&& !string.IsNullOrEmpty(gameAction.ActionId)
			&& !string.IsNullOrEmpty(this.ActionId)
			&& gameAction.ActionId.Equals(this.ActionId);
		
        // Any other action type leaves the list null, so the check fails and the action is
        // ignored.
        bool ValidOpponentPlayerControllerId = false;
        if (gameAction != null
            && this.PlayerController != null)
        {
            List<CFPTPlayerController> OpponentPlayers = null;
            CFPTDamageGameAction DamageGameAction;

            if (gameAction is CFPTDamageGameAction)
            {
                DamageGameAction = (CFPTDamageGameAction)gameAction;
                OpponentPlayers = DamageGameAction.OpponentPlayers;
            }

            if (OpponentPlayers != null && OpponentPlayers.Count > 0)
            {
                foreach (CFPTPlayerController OpponentPlayer in OpponentPlayers)
                {
                    // Null entries in the list are skipped, and the first id match ends the
                    // search.
                    if (OpponentPlayer != null && OpponentPlayer.Id == this.PlayerController.Id)
                    {
                        ValidOpponentPlayerControllerId = true;
                        break;
                    }
                }
            }
        }

        Result = IsGameActionInstance
			&& ValidActionId
			&& ValidOpponentPlayerControllerId;

		return Result;
	}

	public override void UpdateEffectActions(CFPTGameAction gameAction) {
		if(particles!=null) {
			// Stopping before playing restarts the emission, so each damage tick replays the
			// effect from its start rather than continuing the previous one.
			particles.Stop();
			particles.gameObject.SetActive(true);
			particles.Play();
		}
	}

	/// <summary>
	/// A forced finish passes null here; the argument is not read, so the particles are hidden
	/// anyway.
	/// </summary>
	protected override void FinishEffectActions (CFPTGameAction gameAction) {
		if(particles!=null) {
			particles.gameObject.SetActive(false);
		}
	}
	#endregion
}
