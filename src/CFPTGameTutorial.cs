/*
 * Runs one tutorial as an ordered sequence of step objects. On init it destroys any previous steps
 * and instantiates one step per id listed in its data, parented under StepContainer. StartTutorial
 * checks the active scene's build index against the data's scene, then StartNextStep activates the
 * steps in order. While enabled, it listens to the static step-finished event and reacts only to
 * its own active step, either rerunning that step or advancing. When no step is left, it records
 * completion with the player manager and raises its static finished event.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lifecycle state of a step; Unknow is the field default until StartStep sets Started.
/// </summary>
public enum CFPTTutorialStepState
{
	Unknow,
	Started,
	Finished
}

/// <summary>
/// Outcome a step reports when it finishes; the tutorial reruns the step on Fail or Repeat and
/// advances on any other value.
/// </summary>
public enum CFPTTutorialStepResult
{
	Unknow,
	Success,
	Fail,
	Repeat,
	Skip
}

public class CFPTGameTutorial : DBGameObject<CFPTTutorialData>
{
    public static event Action<CFPTGameTutorial> OnStarted;
	public static event Action<CFPTGameTutorial> OnRestarted;
	public static event Action<CFPTGameTutorial> OnFinished;

    public GameObject StepContainer;

	public bool IsStarted { get; protected set; }
	public bool IsCompleted { get; protected set; }

	protected CFPTGameTutorialStep ActiveStep = null;
	protected List<CFPTGameTutorialStep> Steps = null;
	/// <summary>
	/// Index of the next slot to try, not of the active step; after starting step 0 it holds 1.
	/// </summary>
	protected int CurrentStepIndex = 0;

    /// <summary>
    /// The step-finished subscription exists only while enabled, so a disabled tutorial does not
    /// advance when its step finishes.
    /// </summary>
    protected virtual void OnEnable() {
        BindEvents();
    }

    protected virtual void OnDisable() {
        UnBindEvents();
    }

	protected override void InitActions(bool forceInit)
	{
		base.InitActions(forceInit);

        CurrentStepIndex = 0;

		CleanSteps();
		PreloadSteps();
	}

    protected virtual void BindEvents() {
        CFPTGameTutorialStep.OnFinished += CFPTGameTutorialStep_OnFinished;
    }

    protected virtual void UnBindEvents() {
        CFPTGameTutorialStep.OnFinished -= CFPTGameTutorialStep_OnFinished;
    }

    public void SetStepContainer(GameObject newStepContainer) {
        StepContainer = newStepContainer;
    }

    /// <summary>
    /// Ignored unless initialized and not already running; a scene mismatch only logs a warning and
    /// leaves IsStarted false.
    /// </summary>
    public void StartTutorial() {
		if (IsInitialized &&
			!IsStarted)
		{
            if (CanStartTutorial()) {
                IsStarted = true;

                StartActions();
            }
            else {
                Debug.LogWarning("[" + GetType().Name + "] Unable to start tutorial on this scene.");
            }
		}
    }

	/// <summary>
	/// Unlike StartTutorial, this skips both the IsStarted check and the scene check, so it can
	/// rerun a tutorial that is already running.
	/// </summary>
	public void RestartTutorial() {
		if (IsInitialized)
		{
			IsStarted = true;

			RestartActions();
		}
	}

    /// <summary>
    /// IsStarted is cleared before FinishActions raises OnFinished, so a second call from a
    /// listener is ignored.
    /// </summary>
    public void FinishTutorial() {
		if (IsInitialized &&
			IsStarted)
		{
			IsStarted = false;

			FinishActions();
		}
    }

	/// <summary>
	/// Casts Data.Scene to int and compares it with the build index; for example, a value of 2
	/// matches only while build index 2 is active. Returns false when there is no data.
	/// </summary>
	public bool CanStartTutorial()
	{
		bool canStart = false;

        if (Data != null)
		{
			int activeSceneId = SceneManager.GetActiveScene().buildIndex;

			canStart = (int)Data.Scene == activeSceneId;
		}

		return canStart;
	}

	/// <summary>
	/// Finishes each non-null step before destroying it, so a running step raises its finished
	/// event and unpauses the game and AI first; the list is then dropped to null.
	/// </summary>
	protected void CleanSteps()
	{
		if (Steps != null &&
            Steps.Count > 0)
		{
			foreach (var step in Steps)
			{
				if (step != null)
				{
					step.FinishStep();
                    Destroy(step.gameObject);
				}
			}
		}

		Steps = null;
	}

	protected void PreloadSteps() {
        if (Data != null &&
            Data.Steps != null)
        {
			foreach (string step in Data.Steps)
			{
				PreloadStep(step);
			}
        }
    }

    /// <summary>
    /// Empty ids are skipped, and without a container, steps parent to the tutorial itself. A null
    /// instance is not added, so the list holds only created steps.
    /// </summary>
    protected virtual void PreloadStep(string id)
	{
        if (string.IsNullOrEmpty(id) == false)
		{
            if (StepContainer == null) {
                StepContainer = gameObject;
            }

            CFPTGameTutorialStep step = Singleton<CFPTTutorialManagerImpl>.Instance.GetTutorialStepInstance(id);

			SetupStep(step);
            if (step != null) {
                if (Steps == null) {
                    Steps = new List<CFPTGameTutorialStep>();
                }

                Steps.Add(step);
            }
		}
	}

	protected virtual void AddStep(CFPTGameTutorialStep step) {
		if (Steps == null) {
			Steps = new List<CFPTGameTutorialStep>();	
		}

		Steps.Add(step);
	}
		
	/// <summary>
	/// Returns null for a negative index, a missing list or an index past the end.
	/// </summary>
	protected virtual CFPTGameTutorialStep GetStep(int index) {
		CFPTGameTutorialStep step = null;

		if (index >= 0 &&
			Steps != null &&
			Steps.Count > index) {
			
			step = Steps[index];
		}

		return step;
	}

    /// <summary>
    /// The TutorialId tag lets the step-finished handler ignore steps belonging to other tutorials;
    /// the step is placed at the container's origin and its init is forced.
    /// </summary>
    protected virtual void SetupStep(CFPTGameTutorialStep step) {
        if (step != null)
		{
            if (Data != null) {
                step.TutorialId = Data.Id;
            }

            if (StepContainer != null) {
                step.transform.SetParent(StepContainer.transform);
                step.transform.localPosition = Vector3.zero;
            }

			step.Init(true);
		}
	}

	/// <summary>
	/// The first step starts before listeners hear OnStarted. With no steps at all, the tutorial
	/// completes and raises OnFinished before OnStarted.
	/// </summary>
	protected virtual void StartActions()
	{     
		StartNextStep();

        NotifyStarted();
	}

	/// <summary>
	/// Forces Init, then starts again; listeners get OnStarted first, then OnRestarted.
	/// </summary>
	protected virtual void RestartActions()
	{
		Init(true);

		StartActions();

		NotifyRestarted();
	}

    protected virtual void FinishActions() {
		ActiveStep = null;

        NotifyFinished();
    }

	/// <summary>
	/// Scans forward from CurrentStepIndex, skipping null slots, and leaves the index just past the
	/// chosen step. For example, with three steps and index 1, it picks Steps[1] and sets the index
	/// to 2; at index 3 it finds nothing.
	/// </summary>
	protected void StartNextStep()
	{
		CFPTGameTutorialStep step = null;
		int stepsCount = Steps != null ? Steps.Count : 0;

		while (step == null &&
		       CurrentStepIndex < stepsCount)
		{
			step = GetStep(CurrentStepIndex);

            CurrentStepIndex++;
		}

        // The outgoing step is destroyed unless it is the same object as the new one; a positive
        // DelayToDestroy keeps it alive for that many seconds first.
        if (ActiveStep != null) {
            if (step == null || !ActiveStep.Equals(step)) {
                if (ActiveStep.Data != null && ActiveStep.Data.DelayToDestroy > 0) {
                    StartCoroutine(DestroyStepDelayed(ActiveStep, ActiveStep.Data.DelayToDestroy));
                }
                else {
                    Destroy(ActiveStep.gameObject);
                }
            }
        }

		ActiveStep = step;

		if (ActiveStep != null)
		{
			if (!ActiveStep.IsInitialized)
			{
				ActiveStep.Init(false);
			}

			ActiveStep.StartStep();
		}
		else
		{
			// Running out of steps both records completion and finishes the tutorial.
			CompleteTutorial();

			FinishTutorial();
		}
    }

	protected virtual void CompleteTutorial()
	{
		Singleton<CFPTPlayerManagerImpl>.Instance.AddCompletedTutorial(Id);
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

    /// <summary>
    /// Every tutorial hears every step's finish, so the guard accepts only this tutorial's active
    /// step with a matching TutorialId. Success at a checkpoint step records completion before
    /// advancing, while Skip and Unknow advance without recording.
    /// </summary>
    protected virtual void CFPTGameTutorialStep_OnFinished(CFPTGameTutorialStep step) {
        if (step != null && 
            !string.IsNullOrEmpty(step.TutorialId) &&
            Data != null &&
            !string.IsNullOrEmpty(Data.Id) && 
            step.TutorialId.Equals(Data.Id) &&
            ActiveStep != null &&
            ActiveStep.Equals(step))
        {
            switch (step.Result) {
                case CFPTTutorialStepResult.Fail:
                case CFPTTutorialStepResult.Repeat:
                    step.RestartStep();
                    break;
                case CFPTTutorialStepResult.Success:
			if(step.Data != null && step.Data.IsCheckpointStep)
	                        CompleteTutorial();    
                    StartNextStep();
                    break;
                default:
                    StartNextStep();
                    break;
            }
        }
    }

    /// <summary>
    /// The step is checked again after the wait because it may have been destroyed meanwhile, and
    /// Unity's null check reports destroyed objects as null.
    /// </summary>
    protected IEnumerator DestroyStepDelayed(CFPTGameTutorialStep step, float delayToDestroy) {
        if (step != null) {
            CFPTGameTutorialStep stepToDestroy = step;
            yield return new WaitForSeconds(delayToDestroy);

            if (stepToDestroy != null) {
                stepToDestroy.gameObject.SetActive(false);
                Destroy(stepToDestroy.gameObject);
            }
        }

        yield return null;
    }
}
