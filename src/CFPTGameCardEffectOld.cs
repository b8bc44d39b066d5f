/*
 * Drives a card's visual effect through the card lifecycle, using static CFPTGameCard events and
 * an Animator. Play shows the card image and fires "Start". Predeploy or deploy reparents the
 * object to a character pivot and fires "Deployed". Discard and destroy fire their own triggers,
 * and destroy also detaches the object and removes it four seconds later. Every handler requires
 * IsValidGameCard (same CardId and player) and an effect that is not destroyed. NeedPreDeploy, set
 * on play, decides which of the predeploy and deployed events performs the deploy step, so only
 * one of them does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CFPTGameCardEffectOld : MonoBehaviour {
	public const string TRIGGER_PLAY = "Start"; 
	public const string TRIGGER_ANIMATION_TIME = "animationTime";
	/// <summary>
	/// The predeploy and deploy constants hold the same string, so both fire the same Animator
	/// parameter.
	/// </summary>
	public const string TRIGGER_PREDEPLOY = "Deployed";
	public const string TRIGGER_DEPLOY = "Deployed";
	public const string TRIGGER_DESTROY = "destroy";
	public const string TRIGGER_DISCARD = "discard";

	#region Inspector properties
	public string CardId;
	public CFPTPlayerController PlayerController;
	public CFPTCardData Data;
	public CFPTGameCard GameCard;
	public float ActionTime;
	public Vector3 OffsetPosition;
	public Vector3 OffsetRotation;
	public bool LookAtOpponent;
	public bool InstantiateInCharacter;
	public bool InstantiateOnOpponent;
	public bool ChangeToOpponentPositionOnDeploy;
	public Animator Animator;
    public CFPTUICardController CardImage;
	#endregion

	#region Class methods
	public bool IsInitialized {
		get;
		protected set;
	}

	/// <summary>
	/// Starts as true, so if no play event was accepted, the predeploy event does the deploy step
	/// and the deployed event is ignored.
	/// </summary>
	protected bool NeedPreDeploy = true;
	protected bool IsPlayed;
	protected float currentPreDeployTime;
	protected float targetPreDeployTime;
	protected bool IsDestroyed;

	public virtual void Init(bool forceInit = false) {
		if(!IsInitialized || forceInit) {
			IsInitialized = true;
			InitActions(forceInit);
		}
	}

	protected virtual void OnEnable() {
		BindEvents();
	}

	protected virtual void OnDisable() {
		UnBindEvents();
	}

	/// <summary>
	/// An Animator set in the inspector is kept; otherwise one is looked up on this object, then on
	/// its children.
	/// </summary>
	protected virtual void InitActions(bool forceInit) {
		IsDestroyed = false;
		LoadData();
		if(Animator == null) {
			Animator = GetComponent<Animator>();
			if(Animator == null) {
				Animator=GetComponentInChildren<Animator>();
			}
		}
	}

	protected virtual void BindEvents() {
		CFPTGameCard.OnGameCardDiscarded += CFPTGameCard_OnGameCardDiscarded;
		CFPTGameCard.OnGameCardPlayed += CFPTGameCard_OnGameCardPlayed;
		CFPTGameCard.OnGameCardPredeployed += CFPTGameCard_OnGameCardPredeployed;
		CFPTGameCard.OnGameCardDeployed += CFPTGameCard_OnGameCardDeployed;
		CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
		CFPTPlayerController.OnAllCardsInterrupted += CFPTPlayerController_OnAllCardsInterrupted;
	}

	protected virtual void UnBindEvents() {
		CFPTGameCard.OnGameCardDiscarded -= CFPTGameCard_OnGameCardDiscarded;
		CFPTGameCard.OnGameCardPlayed -= CFPTGameCard_OnGameCardPlayed;
		CFPTGameCard.OnGameCardPredeployed -= CFPTGameCard_OnGameCardPredeployed;
		CFPTGameCard.OnGameCardDeployed -= CFPTGameCard_OnGameCardDeployed;
		CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;
		CFPTPlayerController.OnAllCardsInterrupted -= CFPTPlayerController_OnAllCardsInterrupted;
	}

	protected virtual void LoadData() {
		// PreDeployActions reads Data.AnimationTime, so Init must have run before a predeploy
		// event arrives.
		this.Data = Singleton<CFPTDataManagerImpl>.Instance.GetCard(this.CardId);
	}

	protected virtual bool IsValidGameCard(CFPTGameCard gameCard) {
		return (gameCard!=null 
			&& !string.IsNullOrEmpty(gameCard.CardId)
			&& !string.IsNullOrEmpty(CardId)
			&& gameCard.CardId.Equals(CardId)
			&& gameCard.PlayerController != null
			&& this.PlayerController != null
			&& gameCard.PlayerController.Id==this.PlayerController.Id);
	}

	public virtual void PlayActions(CFPTGameCard gameCard) {
		// When the game mode's useMagicFx is off, nothing happens here, and IsPlayed and
		// NeedPreDeploy keep their values.
		if (IsValidGameCard(gameCard) && Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.useMagicFx) {

            //We show the card on screen
            if (CardImage != null)
            {
                CardImage.CardId = CardId;
                CardImage.SetNewGameCard(gameCard);
                CardImage.Init(true);
                CardImage.transform.LookAt(this.transform.position + Camera.main.transform.rotation * Vector3.forward,
                    Camera.main.transform.rotation * Vector3.up);
            }

            StartAnimatorTrigger(TRIGGER_PLAY);
			IsPlayed = true;
			// Example: PredeployTime 0.5 gives true, so the predeploy event deploys and the
			// deployed event is skipped; PredeployTime 0 gives the reverse.
			NeedPreDeploy = gameCard.CardData.PredeployTime > 0;
		}
	}

	public virtual void PreDeployActions(CFPTGameCard gameCard) {
		if (IsValidGameCard(gameCard) && NeedPreDeploy) {
			// A positive AnimationTime delays the setup and trigger by that many seconds in a
			// coroutine, which InterruptActions can cancel.
			if(Data.AnimationTime>0) {
				StartCoroutine(PredeployAnimationsCoroutine());
			} else {
				ConfigureEffect();
				StartAnimatorTrigger(TRIGGER_DEPLOY);
			}
		}
	}

	public virtual void DeployedActions(CFPTGameCard gameCard) {
		if (IsValidGameCard(gameCard) && !NeedPreDeploy) {
			ConfigureEffect();
			StartAnimatorTrigger(TRIGGER_DEPLOY);
		}
	}

	protected virtual void ConfigureEffect() {
		// Picks which character pivot the effect attaches to by casting the player id to an index
		// into CharactersPivots. Example: with ChangeToOpponentPositionOnDeploy, a card owned by
		// the user goes to Player02's pivot and any other card to Player01's;
		// InstantiateInCharacter swaps these, and with neither flag set the effect goes to
		// Player01's pivot. Nothing happens without a scenario.
		PlayerControllerId UserPlayerId = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetUserPlayerId();
		CFPTGameScenario Scenario=Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GameScenario;
		PlayerControllerId TargetPlayerId=PlayerControllerId.Player01;
		if(Scenario!=null) {
			if(ChangeToOpponentPositionOnDeploy) {
				TargetPlayerId=(this.PlayerController.Id==UserPlayerId)?PlayerControllerId.Player02:PlayerControllerId.Player01;;
			} else if(InstantiateInCharacter) {
				TargetPlayerId=(this.PlayerController.Id==UserPlayerId)?PlayerControllerId.Player01:PlayerControllerId.Player02;
			}
			GameObject characterPivot=Scenario.CharactersPivots[(int)TargetPlayerId];
			transform.SetParent(characterPivot.transform);
			if(ChangeToOpponentPositionOnDeploy) {
				// Sits one unit above the pivot.
				transform.localPosition=Vector3.zero+Vector3.up;
			} else if(InstantiateInCharacter) {
				transform.localPosition=Vector3.zero;
				transform.localScale=characterPivot.transform.localScale;
				if(LookAtOpponent) {
					LookAtTarget();
				}
			}
			transform.localScale = Vector3.one;
		}
	}

	protected virtual void LookAtTarget() {
		if(GameCard != null) {
			// Aims at a point one unit above the card's target object; with no GameCard or no
			// target, the rotation is left as it is.
			GameObject target=GameCard.GetTargetGO(null);
			if(target!=null) {
				transform.LookAt(target.transform.position+Vector3.up);
			}
		}
	}

	protected virtual IEnumerator PredeployAnimationsCoroutine() {
		yield return new WaitForSeconds(Data.AnimationTime);
		ConfigureEffect();
		StartAnimatorTrigger(TRIGGER_DEPLOY);
	}

	public virtual void DiscardActions(CFPTGameCard gameCard) {
		if (IsValidGameCard(gameCard)) {
			StartAnimatorTrigger(TRIGGER_DISCARD);
		}
	}

	public virtual void DestroyActions(CFPTGameCard gameCard) {
		if (IsValidGameCard(gameCard)) {
			// The flag is set first, so all later card events, including a second destroy, are
			// ignored by the handlers.
			IsDestroyed=true;
			StartAnimatorTrigger(TRIGGER_DESTROY);
			// Detaching keeps the effect from moving or being destroyed with the pivot during the
			// delay.
			transform.SetParent(null);
			StartCoroutine(DestroyCoroutine());
		}
	}

	protected virtual void StartAnimatorTrigger(string triggerName) {
		if(Animator!=null) {
			// The Animator is enabled before each trigger in case it was turned off.
			Animator.enabled = true;
			Animator.SetTrigger(triggerName);
		}
	}

	protected virtual IEnumerator DestroyCoroutine() {
		yield return new WaitForSeconds(4);
		if(this.gameObject!=null) {
			Destroy(this.gameObject);
		}
	}

	protected virtual void InterruptActions() {
		// Stopping coroutines first drops a pending delayed deploy, which would otherwise reparent
		// the detached object. DestroyActions still checks GameCard, so if that check fails
		// nothing is destroyed.
		StopAllCoroutines();
		DestroyActions(GameCard);
	}

	protected virtual void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard) {
		if(!IsDestroyed) {
			PlayActions(gameCard);
		}
	}

	protected virtual void CFPTGameCard_OnGameCardPredeployed(CFPTGameCard gameCard) {
		if(!IsDestroyed) {
			PreDeployActions(gameCard);
		}
	}

	protected virtual void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard) {
		if(!IsDestroyed) {
			DeployedActions(gameCard);
		}
	}

	protected virtual void CFPTGameCard_OnGameCardDiscarded(CFPTGameCard gameCard) {
		if(!IsDestroyed) {
			DiscardActions(gameCard);
		}
	}

	/// <summary>
	/// The interruption flag is not read; an interrupted destroy is handled like any other.
	/// </summary>
	protected virtual void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard,bool destroyedByInterruption) {
		if(!IsDestroyed) {
			DestroyActions(gameCard);
		}
	}

	protected virtual void CFPTPlayerController_OnAllCardsInterrupted(CFPTPlayerController playerController,bool hitPlayer) {
		// Reacts only for its own player, and only when its GameCard is already in the Destroyed
		// state but this effect has not yet run its destroy.
		if(playerController!=null && this.PlayerController!=null && playerController.Id == this.PlayerController.Id && GameCard!=null && GameCard.State==CFPTGameCardState.Destroyed && !IsDestroyed) {
			InterruptActions();
		}
	}
	#endregion
}
