/*
 * Turns an effect object on when an action with the same ActionId and the same player id starts.
 * On finish it turns the object off, either at once or after TimeToDisappear seconds in a
 * coroutine, which the next start cancels.
 */
using System.Collections;
using UnityEngine;

public class CFPTAuraEffectController : CFPTGameActionEffectController {
	public GameObject EffectGO;
	public float TimeToDisappear=3;

	protected override bool IsValidGameAction(CFPTGameAction gameAction) {
		bool Result = false;
		bool IsGameActionInstance = (gameAction!=null);
		bool ValidActionId = IsGameActionInstance 
			&& !string.IsNullOrEmpty(gameAction.ActionId)
			&& !string.IsNullOrEmpty(this.ActionId)
			&& gameAction.ActionId.Equals(this.ActionId);
		bool ValidPlayerControllerId = IsGameActionInstance
			&& gameAction.PlayerController!=null
			&& this.PlayerController!=null
			&& gameAction.PlayerController.Id==this.PlayerController.Id;
		
		Result = IsGameActionInstance 
			&& ValidActionId
			&& ValidPlayerControllerId;

		return Result;
	}
	
	protected override void StartEffectActions (CFPTGameAction gameAction) {
		// A hide still pending from an earlier finish would hide the effect of this start.
		StopAllCoroutines();
		if(EffectGO!=null) {
			EffectGO.gameObject.SetActive(true);
		}
	}
	
	protected override void FinishEffectActions (CFPTGameAction gameAction) {
		// Zero or a negative delay hides at once. The action is not read here, so a forced finish
		// with null still hides.
		if(TimeToDisappear <= 0) {
			HideEffect();
		} else {
			StartCoroutine(DelayedFinish(TimeToDisappear));
		}
	}

	protected IEnumerator DelayedFinish(float delay) {
		yield return new WaitForSeconds(delay);
		HideEffect();
		yield return null;
	}

	protected void HideEffect() {
		if(EffectGO!=null) {
			EffectGO.gameObject.SetActive(false);
		}
	}
}
