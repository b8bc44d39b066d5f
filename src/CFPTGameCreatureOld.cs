/*
 * Plays a creature's animations in response to global card events. While enabled, it listens for
 * discard, play, deploy and destroy events and for action updates. It keeps only events for its
 * own card and triggers the matching animation name from CreatureData. Init runs setup once unless
 * forced: it finds an Animator or legacy Animation among the children and clears the Y rotation.
 * On destroy, the object detaches from its parent and removes itself two seconds later.
 */
using UnityEngine;
using System.Collections;
using System;

public class CFPTGameCreatureOld : MonoBehaviour {

	public bool IsInitialized{
		get;
		protected set;
	}

	public string CardId;

	public CFPTGameCard GameCard;
	public bool IsLifetimeCard
	{
		get;
		protected set;
	}

	public bool IsDeployed
	{
		get;
		protected set;
	}

	public bool IsPredeployed
	{
		get;
		protected set;
	}

	public CFPTCreatureData CreatureData;
	public Animator Animator;
	public Animation Animation;

	protected float UpdateInterval;
	protected float currentUpdateInterval;

	/// <summary>
	/// Later calls do nothing unless forceInit is true; IsInitialized is set before InitActions
	/// runs.
	/// </summary>
	public virtual void Init(bool forceInit = false){
		if(!IsInitialized || forceInit){
			IsInitialized = true;
			InitActions(forceInit);
		}
	}

	/// <summary>
	/// Subscribing on enable and unsubscribing on disable ties event handling to the enabled state.
	/// It also stops the static card events from calling into a disabled or destroyed object.
	/// </summary>
	protected virtual void OnEnable(){
		BindEvents();
	}

	protected virtual void OnDisable(){
		UnBindEvents();
	}

	protected virtual void Update(){
	}	

	protected virtual void InitActions(bool forceInit){
		IsDeployed = false;
		IsPredeployed = false;
		UpdateInterval = 1f;
		// A card counts as a lifetime card only when its level data has a LifeTime above zero.
		IsLifetimeCard = GameCard != null && GameCard.LevelData != null && GameCard.LevelData.LifeTime > 0;

		if(Animator == null){
			var animators = GetComponentsInChildren<Animator>(true);
			if(animators != null && animators.Length > 0){
				Animator = animators[0];
			}
		}

		if(Animation == null){
			var animations = GetComponentsInChildren<Animation>(true);
			if(animations != null && animations.Length > 0){
				Animation = animations[0];
			}
		}
		// Keeps the X and Z angles but zeroes the local Y rotation, e.g. (10, 90, 0) becomes (10,
		// 0, 0).
		var auxRot = transform.localRotation.eulerAngles;
		transform.localRotation = Quaternion.Euler(auxRot.x,0,auxRot.z);
	}

	protected virtual void BindEvents(){
		CFPTGameCard.OnGameCardDiscarded += CFPTGameCard_OnGameCardDiscarded;
		CFPTGameCard.OnGameCardPlayed += CFPTGameCard_OnGameCardPlayed;
		CFPTGameCard.OnGameCardDeployed += CFPTGameCard_OnGameCardDeployed;
		CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
		CFPTGameAction.OnActionUpdated += CFPTGameAction_OnActionUpdated;		
	}

	protected virtual void UnBindEvents(){
		CFPTGameCard.OnGameCardDiscarded -= CFPTGameCard_OnGameCardDiscarded;
		CFPTGameCard.OnGameCardPlayed -= CFPTGameCard_OnGameCardPlayed;
		CFPTGameCard.OnGameCardDeployed -= CFPTGameCard_OnGameCardDeployed;
		CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;
		CFPTGameAction.OnActionUpdated -= CFPTGameAction_OnActionUpdated;
	}

	/// <summary>
	/// Matches by owning player id and card id, not by instance: two copies of the same card held
	/// by one player both count as valid, so each such creature reacts to either one.
	/// </summary>
	protected virtual bool IsValidGameCard(CFPTGameCard gameCard){
		return gameCard != null && GameCard != null && gameCard.PlayerController != null && GameCard.PlayerController != null && gameCard.PlayerController.Id == GameCard.PlayerController.Id && gameCard.CardId == GameCard.CardId;
	}

	protected virtual void DiscardActions(CFPTGameCard gameCard){
		if(CreatureData != null && CreatureData.AnimationData != null){
			PlayAnimation(CreatureData.AnimationData.Discard);
		}
	}

	public virtual void PlayActions(CFPTGameCard gameCard){
		if(CreatureData != null && CreatureData.AnimationData != null){
			PlayAnimation(CreatureData.AnimationData.Play);
		}
	}

	protected virtual void PredeployActions(CFPTGameCard gameCard){
		IsPredeployed = true;
		
		if(CreatureData != null && CreatureData.AnimationData != null){
			PlayAnimation(CreatureData.AnimationData.Predeploy);
		}
	}
	protected virtual void DeployActions(CFPTGameCard gameCard){
		IsDeployed = true;

		if(CreatureData != null && CreatureData.AnimationData != null){
			PlayAnimation(CreatureData.AnimationData.Deploy);
		}
	}

	protected virtual void LifetimeActions(float deltaTime){
		if(CreatureData != null && CreatureData.AnimationData != null){
			PlayAnimation(CreatureData.AnimationData.Lifetime);
		}
	}
		
	protected virtual void DestroyActions(CFPTGameCard gameCard){
		if(CreatureData != null && CreatureData.AnimationData != null){
			PlayAnimation(CreatureData.AnimationData.Destroy);
		}

		StartCoroutine(DestroyCoroutine());
	}

	/// <summary>
	/// An Animator takes priority and the name is used as a trigger parameter; otherwise it is
	/// passed to the legacy Animation as a clip name to cross-fade. A null or empty name plays
	/// nothing.
	/// </summary>
	protected virtual void PlayAnimation(string animation){
		
		if(!string.IsNullOrEmpty(animation)){
			if(Animator != null){
				// Re-enabled on each call so a trigger still takes effect if the Animator was
				// switched off.
				Animator.enabled = true;
				Animator.SetTrigger(animation);
			}
			else if (Animation != null){
				Animation.CrossFade(animation);
			}
		}		
	}

	protected IEnumerator DestroyCoroutine(){
		// Detaching first means that destroying the old parent during the two-second wait does not
		// take this object with it.
		transform.SetParent(null);
		yield return new WaitForSeconds(2f);
		Destroy(gameObject);
	}

	protected virtual void CFPTGameCard_OnGameCardDiscarded(CFPTGameCard gameCard){
		if(IsValidGameCard(gameCard)){
			DiscardActions(gameCard);
		}
	}

	protected virtual void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard){
		if(IsValidGameCard(gameCard)){
			PlayActions(gameCard);
		}
	}

	protected virtual void CFPTGameCard_OnGameCardPreDeployed(CFPTGameCard gameCard){
		if(IsValidGameCard(gameCard)){
			PredeployActions(gameCard);
		}
	}

	protected virtual void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard){
		if(IsValidGameCard(gameCard)){
			DeployActions(gameCard);
		}
	}

	protected virtual void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption){
		if(IsValidGameCard(gameCard)){
			DestroyActions(gameCard);
		}
	}

	/// <summary>
	/// Unlike the card handlers, this matches its own card by Equals, not by player and card id,
	/// and passes zero as deltaTime.
	/// </summary>
	protected virtual void CFPTGameAction_OnActionUpdated(CFPTGameAction gameAction){
		if(gameAction != null && GameCard != null && gameAction.GameCard != null && gameAction.GameCard.Equals(GameCard)){
			LifetimeActions(0);
		}
	}
}
