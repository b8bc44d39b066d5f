/*
 * Shows a game action's amount as text over this object, with an optional sign taken from the
 * inspector flags. Start and update both write the text and show it. Lifetime actions are skipped
 * on start and finish, so they appear only through updates; without an Animator, their text is
 * hidden again half a second later. Non-lifetime text stays visible until the action finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTAmountCounterGameActionEffectController : CFPTGameActionEffectController {
	#region Inspector properties
	public Canvas AmountCanvas;
	public Text AmountText;
	public Animator Animator;
	public bool ShowSign;
	public bool IsNegative;
	#endregion

	#region Class methods
	protected override void InitActions(bool forceInit) {
		base.InitActions(forceInit);
	}
	
	protected override void StartEffectActions(CFPTGameAction gameAction) {
		// Lifetime actions are left out here; their text is written and shown only by
		// UpdateEffectActions, which has no such check.
		if(AmountText!=null 
			&& gameAction!=null
			&& !gameAction.IsLifetimeAction) {
			string text=GetAmountTextToShow(gameAction);
			AmountText.text=text;

			ShowAmountText(gameAction);
		}
	}

	protected void DisableText() {
		if(AmountText!=null) {
			AmountText.gameObject.SetActive(false);
		}
	}
	
	public override void UpdateEffectActions(CFPTGameAction gameAction) {
		if(AmountText!=null 
			&& gameAction!=null) {
			string text=GetAmountTextToShow(gameAction);
			AmountText.text=text;

			ShowAmountText(gameAction);
		}
	}
	
	protected override void FinishEffectActions(CFPTGameAction gameAction) {
		if(gameAction!=null
			&& AmountText!=null
			&& !gameAction.IsLifetimeAction) {
			AmountText.gameObject.SetActive(false);
		}
	}

	protected void ShowAmountText(CFPTGameAction gameAction) {
		if(AmountCanvas!=null) {
			// Turns the canvas to face the way the main camera faces, so the text reads straight
			// on screen from any position of this object.
			AmountCanvas.transform.LookAt(this.transform.position + Camera.main.transform.rotation * Vector3.forward,
				Camera.main.transform.rotation * Vector3.up);
		}

		// With an Animator, visibility is left to the "Show" trigger, and the text object is not
		// activated here.
		if(Animator != null) {
			Animator.SetTrigger("Show");
		} else {
			AmountText.gameObject.SetActive(true);
			if(gameAction.IsLifetimeAction) {
				// Invoke finds the method by its name, so renaming DisableText breaks this delayed
				// hide without a compile error.
				Invoke("DisableText", 0.5f);
			}
		}
	}

	protected virtual string GetAmountTextToShow (CFPTGameAction gameAction) {
		string text = string.Empty;
		if (gameAction != null) {
			// Example: ShowSign true, IsNegative true, amount 12.34 gives "-12.3"; N1 uses the
			// current culture's separators, so 1234.5 may show as "1,234.5".
			text = ShowSign ? (IsNegative ? "-" : "+") : string.Empty;
			text += gameAction.GetAmount ().ToString ("N1");
		}
		return text;
	}
	#endregion
}
