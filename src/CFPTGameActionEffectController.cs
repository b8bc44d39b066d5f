/*
 * Base for effects tied to game actions. While the component is enabled, it listens to the static
 * CFPTGameAction start, update and finish events. Each action that passes IsValidGameAction goes
 * to StartEffect, UpdateEffect or FinishEffect, which drop null and call the overridable hook
 * methods. Subclasses override the check and the hooks. ForceFinishEffect calls the finish hook
 * with null, so every override of that hook must accept null.
 */
using System;
using UnityEngine;

public class CFPTGameActionEffectController : MonoBehaviour {

	#region Inspector properties
	public string ActionId;
	public CFPTPlayerController PlayerController;
	public bool AnimateOnlyOnce;
	#endregion

	#region Class methods
	public bool IsInitialized {
		get;
		protected set;
	}

	/// <summary>
	/// Without forceInit, InitActions runs only on the first call; with it, InitActions runs on
	/// every call.
	/// </summary>
	public virtual void Init(bool forceInit = false) {
		if(!IsInitialized || forceInit) {
			IsInitialized = true;
			InitActions(forceInit);
		}
	}

	/// <summary>
	/// Binding on enable and unbinding on disable keeps the static events from holding and calling
	/// disabled or destroyed components; the two lists of handlers must stay in step.
	/// </summary>
	protected virtual void OnEnable() {
		BindEvents();
	}

	protected virtual void OnDisable() {
		UnBindEvents();
	}

	protected virtual void InitActions(bool forceInit) {
	}

	protected virtual void BindEvents() {
		CFPTGameAction.OnActionStarted += Handle_OnActionStarted;
		CFPTGameAction.OnActionUpdated += Handle_OnActionUpdated;
		CFPTGameAction.OnActionFinished += Handle_OnActionFinished;
	}

	protected virtual void UnBindEvents() {
		CFPTGameAction.OnActionStarted -= Handle_OnActionStarted;
		CFPTGameAction.OnActionUpdated -= Handle_OnActionUpdated;
		CFPTGameAction.OnActionFinished -= Handle_OnActionFinished;
	}

	public virtual void StartEffect(CFPTGameAction gameAction) {
		if(gameAction!=null) {
			StartEffectActions(gameAction);
		}
	}

	public virtual void UpdateEffect(CFPTGameAction gameAction) {
		if(gameAction!=null) {
			UpdateEffectActions(gameAction);
		}
	}

	public virtual void FinishEffect(CFPTGameAction gameAction) {
		if(gameAction!=null) {
			FinishEffectActions(gameAction);
		}
	}
	
	public virtual void ForceFinishEffect() {
		ForceFinishEffectActions();
	}

	protected virtual void StartEffectActions(CFPTGameAction gameAction) {
	}

	public virtual void UpdateEffectActions(CFPTGameAction gameAction) {
	}

	protected virtual void FinishEffectActions(CFPTGameAction gameAction) {
	}

	protected virtual void ForceFinishEffectActions() {
		// This path skips the null guard in FinishEffect, so the hook is called with null.
		FinishEffectActions(null);
	}
	
	/// <summary>
	/// Default match: equal, non-empty action ids and equal player ids. If either id is empty or
	/// either player controller is missing, the action is rejected.
	/// </summary>
	protected virtual bool IsValidGameAction(CFPTGameAction gameAction) {
		return (gameAction != null 
			&& !string.IsNullOrEmpty(gameAction.ActionId)
			&& !string.IsNullOrEmpty(this.ActionId)
			&& gameAction.ActionId.Equals(this.ActionId)
			&& gameAction.PlayerController != null
			&& this.PlayerController!=null
			&& gameAction.PlayerController.Id==this.PlayerController.Id);
	}

	protected virtual void Handle_OnActionStarted(CFPTGameAction gameAction) {
		if(IsValidGameAction(gameAction)) {
			StartEffect(gameAction);
		}
	}

	protected virtual void Handle_OnActionFinished(CFPTGameAction gameAction) {
		if(IsValidGameAction(gameAction)) {
			FinishEffect(gameAction);
		}
	}

	protected virtual void Handle_OnActionUpdated(CFPTGameAction gameAction) {
		if(IsValidGameAction(gameAction)) {
			UpdateEffect(gameAction);
		}
	}
	#endregion
}
