/*
 * Plays one phase of a card effect. Init runs the load hooks and raises the static OnInitialized
 * event. StartEffect and FinishEffect toggle IsStarted, so each runs once per start and finish
 * pair. Starting fires the "start" trigger and start audio, restarts the PathMagic on Config.Path,
 * raises OnStarted and may schedule an automatic finish. Finishing fires the "finish" trigger and
 * finish audio, then destroys the GameObject either at once or after DestroyTime, raising
 * OnFinished right after Destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CFPTGameCardEffectPhase : MonoBehaviour {
	/// <summary>
	/// These are static fields rather than constants, so any code can change the trigger names for
	/// every phase at runtime.
	/// </summary>
	public static string ANIM_TRIGGER_START="start";
	public static string ANIM_TRIGGER_FINISH="finish";

	#region Inspector properties
	public CFPTGameCardEffectPhaseId Id;
	public CFPTGameCard GameCard;
	public CFPTGameCardEffectPhaseConfig Config;
	public Animator Animator;
	#endregion

	#region Events
	/// <summary>
	/// The events are static, so each subscriber hears every phase instance and has to tell them
	/// apart by the argument.
	/// </summary>
	public static event Action<CFPTGameCardEffectPhase> OnInitialized;
	public static event Action<CFPTGameCardEffectPhase> OnStarted;
	public static event Action<CFPTGameCardEffectPhase> OnFinished;
	#endregion

	#region Class methods
	public bool IsInitialized {
		get;
		protected set;
	}

	public bool IsStarted {
		get;
		protected set;
	}

	public virtual void Init(bool forceInit = false) {
		if(!IsInitialized ||  forceInit) {
			IsInitialized = true;
			InitActions(forceInit);

			NotifyOnInitialized();
		}
	}

	protected virtual void InitActions(bool forceInit) {
		LoadData();
		LoadAnimator();
	}

	protected virtual void LoadData() {
	}

	protected virtual void LoadAnimator() {
	}

	public void StartEffect() {
		if(!IsStarted) {
			IsStarted = true;
			StartActions();
		}
	}

	public void FinishEffect() {
		// Finishing a phase that is not started does nothing, so an automatic finish that comes
		// after a manual one has no effect.
		if(IsStarted) {
			IsStarted = false;
			FinishActions();
		}
	}

	protected virtual void StartActions() {
		if(Animator != null) {
			Animator.enabled = true;
			Animator.SetTrigger(ANIM_TRIGGER_START);
		}

		if(Config!=null) {
			if(!string.IsNullOrEmpty(Config.OnStartAudioEventName)) {
				Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent(Config.OnStartAudioEventName,gameObject);
			}

			if(Config.Path!=null) {
				Jacovone.PathMagic pathMagic=Config.Path.GetComponent<Jacovone.PathMagic>();
				if(pathMagic!=null) {
					// Stopping before playing restarts the path from its beginning.
					pathMagic.Stop();
					pathMagic.Play();
				}
			}
		}
		NotifyOnStarted();
		if(Config!=null && Config.AutoFinish) {
			// An AutoFinishTime of zero or less becomes one second inside DelayedFinish.
			StartCoroutine(DelayedFinish(Config.AutoFinishTime));
		}
	}

	protected virtual void FinishActions() {
		if(Animator != null) {
			Animator.enabled = true;
			Animator.SetTrigger(ANIM_TRIGGER_FINISH);
		}

		if(Config!=null && !string.IsNullOrEmpty(Config.OnFinishAudioEventName)) {
			Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent(Config.OnFinishAudioEventName,gameObject);
		}
		
		if(Config!=null && Config.DestroyTime>0) {
			StartCoroutine(DelayedDestroy(Config.DestroyTime));
		} else {
			// Unity carries out Destroy at the end of the frame, so OnFinished listeners still
			// receive a live object.
			Destroy(gameObject);
			NotifyOnFinished();
		}
	}

	protected IEnumerator DelayedDestroy(float delayTime) {
		// A delay of zero or less becomes one second.
		yield return new WaitForSeconds(delayTime>0?delayTime:1f);
		Destroy(this.gameObject);
		NotifyOnFinished();
		yield return null;
	}

	protected IEnumerator DelayedFinish(float delayTime) {
		yield return new WaitForSeconds(delayTime>0?delayTime:1f);
		FinishEffect();
		yield return null;
	}

	protected void NotifyOnInitialized() {
		if(OnInitialized!=null) {
			OnInitialized(this);
		}
	}

	protected void NotifyOnStarted() {
		if(OnStarted!=null) {
			OnStarted(this);
		}
	}

	protected void NotifyOnFinished() {
		if(OnFinished!=null) {
			OnFinished(this);
		}
	}
	#endregion

    /// <summary>
    /// Serializable lets Unity show and save this config as a field in the inspector.
    /// </summary>
    [Serializable]
    public class CFPTGameCardEffectPhaseConfig
    {
        public CFPTEffectTargetId SpawnTargetId;
        public CFPTActorPivotId SpawnPivotId;
        public CFPTActorPivotId TargetPivotId;
        public Vector3 Offset;
        public CFPTEffectLookAtOption LookAtOption;
        public bool AutoFinish;
        public float AutoFinishTime = 1;
        public float DestroyTime;
        public GameObject Path;
        public bool ControlPathVelocity=true;
        /// <summary>
        /// Range only limits the inspector slider to 0 to 5; values set from code are not clamped.
        /// </summary>
        [Range(0,5)]
        public float VelocityBiasCorrectionFactor=1;
        public string OnStartAudioEventName;
        public string OnFinishAudioEventName;
    }
}
