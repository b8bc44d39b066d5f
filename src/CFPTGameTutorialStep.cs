/*
 * A single tutorial step as a scene object. StartStep or RestartStep arms per-step timers from its
 * data, and StartActions fills the text, sets the AI pause and shows the step at once when no
 * delay or event wait is configured. Update counts frame time to show the step after DelayToShow
 * and, once it is shown, to succeed automatically after AutoFinishTime. Success and Fail record a
 * Result and finish the step, which plays the out animation, unpauses the game and AI, and raises
 * the static OnFinished event that the owning tutorial uses to advance.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class CFPTGameTutorialStep : DBGameObject<CFPTTutorialStepData>
{
    public static event Action<CFPTGameTutorialStep> OnStarted;
	public static event Action<CFPTGameTutorialStep> OnRestarted;
    public static event Action<CFPTGameTutorialStep> OnFinished;

    public const string ANIM_TRIGGER_START = "in";
    public const string ANIM_TRIGGER_FINISH = "out";

    /// <summary>
    /// Set by the owning tutorial, whose step-finished handler ignores any step whose TutorialId
    /// does not match.
    /// </summary>
    public string TutorialId;

	public bool IsStarted { get; protected set; }
	public bool IsShowed { get; protected set; }
    public CFPTTutorialStepState State = CFPTTutorialStepState.Unknow;
    public CFPTTutorialStepResult Result = CFPTTutorialStepResult.Unknow;

    public Text Text;
    public Animator Animator;
    public Transform Content;

    /// <summary>
    /// Seconds accumulated by Update toward DelayToShow and AutoFinishTime; the flags below say
    /// whether each timer is still pending.
    /// </summary>
    protected float delayToShowCounter = 0;
    protected float timeToAutoCloseCounter = 0;

    protected bool hasDelayToShow = false;
    protected bool hasTimeToAutoClose = false;

    public void OnEnable() {
        BindEvents();
    }

    public void OnDisable() {
        UnBindEvents();
    }

    protected override void InitActions(bool forceInit)
    {
        base.InitActions(forceInit);
    }

    protected virtual void BindEvents() {

    }

    protected virtual void UnBindEvents() {

    }

    /// <summary>
    /// The counters grow by frame time, so a delay of 1.5 at 60 fps shows the step after about 90
    /// frames. The action fires on the first frame after the counter reaches the limit, and the
    /// auto-close timer only counts once the step is shown.
    /// </summary>
    protected void Update() {
        if (Data != null && IsStarted) {
            if (hasDelayToShow && !IsShowed) {
                if (delayToShowCounter < Data.DelayToShow) {
                    delayToShowCounter += Time.deltaTime;
                }
                else {
                    delayToShowCounter = 0;
                    hasDelayToShow = false;
                    Show();
                }
            }

            if (IsShowed && hasTimeToAutoClose) {
                if (timeToAutoCloseCounter < Data.AutoFinishTime) {
                    timeToAutoCloseCounter += Time.deltaTime;
                }
                else {
                    timeToAutoCloseCounter = 0;
                    hasTimeToAutoClose = false;

                    Success();
                }
            }
        }
    }

    /// <summary>
    /// Ignored when already started. Timers are armed only for positive values, so IsAutoFinished
    /// with AutoFinishTime 0 never closes the step.
    /// </summary>
    public void StartStep() {
        if (IsInitialized && !IsStarted) {
            if (Data != null) {
                hasDelayToShow = Data.DelayToShow > 0;
                hasTimeToAutoClose = Data.IsAutoFinished && Data.AutoFinishTime > 0;
            }

            IsStarted = true;
            State = CFPTTutorialStepState.Started;

            StartActions();
        }
    }

    /// <summary>
    /// Unlike StartStep, this runs even while started and zeroes both counters, so a repeated step
    /// waits its full delay again.
    /// </summary>
    public void RestartStep() {
        if (IsInitialized) {
            if (Data != null) {
                hasDelayToShow = Data.DelayToShow > 0;
                hasTimeToAutoClose = Data.IsAutoFinished && Data.AutoFinishTime > 0;
            }
            delayToShowCounter = 0;
            timeToAutoCloseCounter = 0;

            IsStarted = true;
            State = CFPTTutorialStepState.Started;

            RestartActions();
        }
    }

    /// <summary>
    /// Acts only on a started step, so Success or Fail on a step that is not running just
    /// overwrites Result.
    /// </summary>
    public void FinishStep() {
        if (IsInitialized && IsStarted) {
            IsStarted = false;
            State = CFPTTutorialStepState.Finished;

            FinishActions();
        }
    }

    public void Success() {
        Result = CFPTTutorialStepResult.Success;

        FinishStep();
    }

    /// <summary>
    /// RestartOnFail turns a failure into Repeat; the tutorial reruns the step for either value.
    /// </summary>
    public void Fail() {
        if (Data != null && Data.RestartOnFail) {
            Result = CFPTTutorialStepResult.Repeat;
        }
        else {
            Result = CFPTTutorialStepResult.Fail;
        }

        FinishStep();
    }

    /// <summary>
    /// With no delay and no event wait, the step shows immediately; with WaitForEventToShow and no
    /// delay, it stays hidden until something calls Show. The AI pause is applied before OnStarted
    /// fires.
    /// </summary>
    protected virtual void StartActions() {
        if (Data != null)
		{
			if (Text != null)
			{
				Text.text = Data.TextToShow;
			}

            if (Data.DelayToShow <= 0 && !Data.WaitForEventToShow)
            {
                Show();
            }    	
        }
        PauseAI((Data != null)?Data.PauseAI:false);

        NotifyStarted();
    }

	protected virtual void RestartActions()
	{
		Init(true);

		StartActions();

		NotifyRestarted();
	}

    /// <summary>
    /// Unpauses the game and AI regardless of what this step paused, then raises OnFinished last,
    /// so the tutorial's handler sees the final Result.
    /// </summary>
    protected virtual void FinishActions() {
        if (Animator != null)
		{
            Animator.enabled = true;
            Animator.SetTrigger(ANIM_TRIGGER_FINISH);
        }
        
        PauseGame(false);

        PauseAI(false);

        IsShowed = false;

        NotifyFinished();
    }

    /// <summary>
    /// The game pause is applied here, at show time, while the AI pause is applied earlier, at
    /// start.
    /// </summary>
    protected virtual void Show() {
        IsShowed = true;

        PauseGame((Data != null)?Data.PauseGame:false);

		if (Content != null)
		{
            Content.gameObject.SetActive(true);
		}

        if (Animator != null)
		{
            Animator.enabled = true;
            Animator.SetTrigger(ANIM_TRIGGER_START);
        }
    }

    protected virtual void PauseGame(bool pause) {
        if (Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode != null) {
            Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.PauseGameMode(pause);
        }
        else {
            Debug.LogWarning("[" + GetType().Name + "] Unable to pause game. NULL Game Mode.");
		}
    }

    /// <summary>
    /// Only Player02 is touched, and only when it is an AI controller; Activate gets the inverse,
    /// so pausing deactivates the AI. Without a game mode it does nothing.
    /// </summary>
    protected virtual void PauseAI(bool pause) {
        if (Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode != null) {
            CFPTPlayerController playerController =  Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetPlayerController(PlayerControllerId.Player02);
            if(playerController != null && playerController is CFPTAIPlayerController)
            {
                CFPTAIStrategyController aiController = (playerController as CFPTAIPlayerController).AIController;
                if (aiController != null) {
                    aiController.Activate(!pause);
                }
                else {
                    Debug.LogWarning("[" + GetType().Name + "] Unable to find AIController.");
		        }
            }
            else {
                Debug.LogWarning("[" + GetType().Name + "] Unable to find PlayerController for Player02.");
		    }
        }
    }

	protected void NotifyStarted() {
        if (OnStarted != null) {
            OnStarted(this);
        }
    }

	protected void NotifyRestarted() {
		if (OnRestarted != null) {
			OnRestarted(this);
		}
	}

    protected void NotifyFinished() {
        if (OnFinished != null) {
            OnFinished(this);
        }
    }
}
