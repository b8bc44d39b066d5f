/*
 * Groups the effect controllers for one player. Init passes this object's player controller to
 * each effect in the list and force-initializes it, which the effects need in order to match
 * actions by player. FinishAllEffects force-finishes each of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFPTGameActionsEffectsController : MonoBehaviour {
	#region Inspector Properties
	public List<CFPTGameActionEffectController> ActionsEffectsControllers;
	#endregion

	#region Class methods
	public bool IsInitialized {
		get;
		protected set;
	}

	public CFPTPlayerController PlayerController {
		get;
		protected set;
	}
	
	public void Init(CFPTPlayerController playerController=null, bool forceInit = false) {
		if(!IsInitialized || forceInit) {
			// A null argument keeps the current PlayerController, so a forced re-init with no
			// argument reapplies the earlier player.
			if(playerController!=null) {
				this.PlayerController = playerController;
			}
			InitActions();
			IsInitialized = true;
		}
	}

	protected void InitActions() {
		// An empty or missing list only logs an error; Init still marks the controller
		// initialized.
		if(ActionsEffectsControllers==null || ActionsEffectsControllers.Count <= 0) {
			Debug.LogError("[CFPTGameActionsEffectsController] ActionsEffectsControllers list is empty. Please add all CFPTGameActionEffectController");
		}

		if(ActionsEffectsControllers!=null && ActionsEffectsControllers.Count>0) {
			foreach(CFPTGameActionEffectController ActionController in ActionsEffectsControllers) {
				if(ActionController!=null) {
					ActionController.PlayerController=this.PlayerController;
					// The init is forced so that a repeated Init also reruns each effect's setup.
					ActionController.Init(true);
				}
			}
		}
	}

	public void FinishAllEffects() {
		if(ActionsEffectsControllers!=null && ActionsEffectsControllers.Count>0) {
			foreach(CFPTGameActionEffectController ActionController in ActionsEffectsControllers) {
				if(ActionController!=null) {
					ActionController.ForceFinishEffect();
				}
			}
		}
	}
	#endregion
}
