/*
 * Coordinates tutorials at the manager level. It forwards data, prefab, instance and scene lookups
 * to two providers, starts the next tutorial based on the player's completion count, and keeps the
 * running tutorial's id in PlayerPrefs. It also subscribes to the static tutorial started and
 * finished events. A finish records completion with the player manager and clears the stored id,
 * and once the completed count covers every tutorial, it raises OnAllTutorialsCompleted. The two
 * providers look tutorials and steps up by id, either among live scene objects or through the base
 * Provider helpers given a data entry.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CFPTTutorialManagerImpl : Manager
{
    public static event Action OnAllTutorialsCompleted;

    /// <summary>
    /// PlayerPrefs key for the id of the tutorial currently running; empty when none is running.
    /// </summary>
    public const string PREF_CURRENT_TUTORIAL = "pref_current_tutorial";

    /// <summary>
    /// Subscribing to the static events lets the manager react to any tutorial instance, whether
    /// placed in the scene or instantiated.
    /// </summary>
    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTGameTutorial.OnStarted += CFPTGameTutorial_OnStarted;
        CFPTGameTutorial.OnFinished += CFPTGameTutorial_OnFinished;
    }

    /// <summary>
    /// Stores the completion check as 1 or 0 under AllTutorialComplete, reflecting player state at
    /// init only; the handlers here do not update it later.
    /// </summary>
    public override void Init(bool forceInit = false) {
        base.Init(forceInit);
        bool tutorialCompleted = AllTutorialsCompleted();

        if (tutorialCompleted == false) {
            PlayerPrefs.SetInt("AllTutorialComplete", 0);
        }
        else {
            PlayerPrefs.SetInt("AllTutorialComplete", 1);
        }
        
    }

    /// <summary>
    /// Unsubscribes before calling the base, the reverse order of BindEvents.
    /// </summary>
    protected override void UnBindEvents()
    {
        CFPTGameTutorial.OnStarted -= CFPTGameTutorial_OnStarted;
        CFPTGameTutorial.OnFinished -= CFPTGameTutorial_OnFinished;
        base.UnBindEvents();
    }

    public List<CFPTTutorialData> GetAllTutorialsData()
    {
        return Singleton<CFPTTutorialProviderImpl>.Instance.GetAllTutorialsData();
    }

    public CFPTTutorialData GetTutorialData(string tutorialId)
    {
        return Singleton<CFPTTutorialProviderImpl>.Instance.GetTutorialData(tutorialId);
    }

    public CFPTGameTutorial GetTutorialFromScene(string tutorialId)
    {
        return Singleton<CFPTTutorialProviderImpl>.Instance.GetTutorialFromScene(tutorialId);
    }

    public List<CFPTGameTutorial> GetTutorialsFromScene()
    {
        return Singleton<CFPTTutorialProviderImpl>.Instance.GetTutorialsFromScene();
    }

    public CFPTGameTutorial GetTutorialPrefab(string tutorialId)
    {
        return Singleton<CFPTTutorialProviderImpl>.Instance.GetTutorialPrefab(tutorialId);
    }

    public CFPTGameTutorial GetTutorialInstance(string tutorialId)
    {
        return Singleton<CFPTTutorialProviderImpl>.Instance.GetTutorialInstance(tutorialId);
    }

    public CFPTTutorialStepData GetTutorialStepData(string tutorialStepId)
    {
        return Singleton<CFPTTutorialStepProviderImpl>.Instance.GetTutorialStepData(tutorialStepId);
    }

    public CFPTGameTutorialStep GetTutorialStepFromScene(string tutorialStepId)
    {
        return Singleton<CFPTTutorialStepProviderImpl>.Instance.GetTutorialStepFromScene(tutorialStepId);
    }

    public List<CFPTGameTutorialStep> GetTutorialStepsFromScene()
    {
        return Singleton<CFPTTutorialStepProviderImpl>.Instance.GetTutorialStepsFromScene();
    }

    public CFPTGameTutorialStep GetTutorialStepPrefab(string tutorialStepId)
    {
        return Singleton<CFPTTutorialStepProviderImpl>.Instance.GetTutorialStepPrefab(tutorialStepId);
    }

    public CFPTGameTutorialStep GetTutorialStepInstance(string tutorialStepId)
    {
        return Singleton<CFPTTutorialStepProviderImpl>.Instance.GetTutorialStepInstance(tutorialStepId);
    }

    /// <summary>
    /// Uses the completion count as an index into the tutorial list, so list order decides what
    /// comes next. For example, with 2 of 5 completed, it starts tutorials[2]; nothing starts once
    /// the count reaches the list size.
    /// </summary>
    public void StartNextTutorial() {
        int completedCount = 0;
        if (Singleton<CFPTPlayerManagerImpl>.Instance.Player != null) {
            completedCount = Singleton<CFPTPlayerManagerImpl>.Instance.Player.CompletedTutorials != null ? Singleton<CFPTPlayerManagerImpl>.Instance.Player.CompletedTutorials.Count : 0;
        }

        List<CFPTTutorialData> tutorials = GetAllTutorialsData();

        if (tutorials != null && tutorials.Count > completedCount) {
            string tutorialId = tutorials[completedCount].Id;
            StartTutorial(tutorialId);
        }


    }

    /// <summary>
    /// Returns an empty string when no id is stored.
    /// </summary>
    public string GetCurrentTutorialId() {
        return PlayerPrefs.GetString(PREF_CURRENT_TUTORIAL, string.Empty);
    }

    protected void SetCurrentTutorialId(string tutorialId) {
        PlayerPrefs.SetString(PREF_CURRENT_TUTORIAL, tutorialId);
    }

    /// <summary>
    /// Compares counts, not ids, so 3 completed entries against 3 tutorials gives true even if the
    /// entries repeat. A null tutorial list counts as complete.
    /// </summary>
    public bool AllTutorialsCompleted() {
        bool completed = false;

        List<CFPTTutorialData> allTutorialsData = GetAllTutorialsData();
        // With no player loaded yet, nothing counts as completed.
        List<string> completedTutorials = Singleton<CFPTPlayerManagerImpl>.Instance.Player != null ? Singleton<CFPTPlayerManagerImpl>.Instance.Player.CompletedTutorials : null;

        completed = allTutorialsData == null || (completedTutorials != null && completedTutorials.Count >= allTutorialsData.Count);
        return completed;
    }

    /// <summary>
    /// Prefers a tutorial already in the scene and falls back to instantiating one from data.
    /// Init(false) must run first because StartTutorial refuses uninitialized tutorials.
    /// </summary>
    public void StartTutorial(string tutorialId)
    {
        CFPTGameTutorial tutorial = GetTutorialFromScene(tutorialId);
        if (tutorial == null) {
            tutorial = GetTutorialInstance(tutorialId);
        }

        if (tutorial != null) {
            tutorial.Init(false);
            tutorial.StartTutorial();
        }
    }

    /// <summary>
    /// Only a tutorial found in the scene is finished; an unknown id does nothing.
    /// </summary>
    public void FinishTutorial(string tutorialId)
    {
        CFPTGameTutorial tutorial = GetTutorialFromScene(tutorialId);
        if (tutorial != null) {
            tutorial.FinishTutorial();
        }
    }

    /// <summary>
    /// Each started tutorial raises OnFinished, so the handler below records every one of them as
    /// completed.
    /// </summary>
    public void FinishAllTutorials()
    {
        List<CFPTGameTutorial> tutorials = GetTutorialsFromScene();
        if (tutorials != null &&
            tutorials.Count > 0)
        {
            foreach (var tutorial in tutorials)
            {
                if (tutorial != null)
                {
                    tutorial.FinishTutorial();
                }
            }
        }
    }

    protected void NotifyAllTutorialsCompleted()
    {
        if (OnAllTutorialsCompleted != null) {
            OnAllTutorialsCompleted();
        }
    }

    protected void CFPTGameTutorial_OnStarted(CFPTGameTutorial tutorial)
    {
        if (tutorial != null) {
            SetCurrentTutorialId(tutorial.Id);
        }
    }

    /// <summary>
    /// Any finish, including one forced before the last step, records the tutorial as completed.
    /// The all-completed check runs even when the tutorial or its data is null.
    /// </summary>
    protected void CFPTGameTutorial_OnFinished(CFPTGameTutorial tutorial)
    {
        if (tutorial != null && 
            tutorial.Data != null)
        {
            Singleton<CFPTPlayerManagerImpl>.Instance.AddCompletedTutorial(tutorial.Data.Id);
            SetCurrentTutorialId(string.Empty);
        }

        if (AllTutorialsCompleted()) {
            NotifyAllTutorialsCompleted();
        }
    }
}

/// <summary>
/// Tutorial lookups: data comes from the data manager, scene lookups scan live objects, and prefabs
/// and instances come from the base helpers given the data entry.
/// </summary>
public class CFPTTutorialProviderImpl : Provider
{
    public List<CFPTTutorialData> GetAllTutorialsData()
    {
        return Singleton<CFPTDataManagerImpl>.Instance.GetTutorials();
    }

    public CFPTTutorialData GetTutorialData(string tutorialId)
    {
        return Singleton<CFPTDataManagerImpl>.Instance.GetTutorialData(tutorialId);
    }

    /// <summary>
    /// Linear scan that returns the first scene tutorial whose Id matches exactly; a null or empty
    /// id returns null without scanning.
    /// </summary>
    public CFPTGameTutorial GetTutorialFromScene(string tutorialId)
    {
        CFPTGameTutorial tutorial = null;

        if (string.IsNullOrEmpty(tutorialId) == false)
        {
            var tutorials = GetTutorialsFromScene();
            if (tutorials != null &&
                tutorials.Count > 0)
            {
                foreach (var item in tutorials)
                {
                    if (item != null && 
                        string.IsNullOrEmpty(item.Id) == false && 
                        item.Id.Equals(tutorialId))
                    {
                        tutorial = item;
                        break;
                    }
                }
            }
        }

        return tutorial;
    }

    /// <summary>
    /// Always returns a list, empty when nothing is found; FindObjectsOfType skips inactive
    /// objects.
    /// </summary>
    public List<CFPTGameTutorial> GetTutorialsFromScene()
    {
        List<CFPTGameTutorial> tutorials = new List<CFPTGameTutorial>();

        CFPTGameTutorial[] tutorialsAtScene = UnityEngine.Object.FindObjectsOfType<CFPTGameTutorial>();
        if (tutorialsAtScene != null &&
            tutorialsAtScene.Length > 0)
        {
            tutorials = new List<CFPTGameTutorial>();
            tutorials.AddRange(tutorialsAtScene);
        }

        return tutorials;
    }

    /// <summary>
    /// Returns null when the id has no data entry.
    /// </summary>
    public CFPTGameTutorial GetTutorialPrefab(string tutorialId)
    {
        CFPTGameTutorial tutorial = null;

        CFPTTutorialData tutorialData = GetTutorialData(tutorialId);
        if (tutorialData != null)
        {
            tutorial = GetPrefab<CFPTGameTutorial, CFPTTutorialData>(tutorialData);
        }

        return tutorial;
    }

    public CFPTGameTutorial GetTutorialInstance(string tutorialId)
    {
        CFPTGameTutorial tutorial = null;

        CFPTTutorialData tutorialData = GetTutorialData(tutorialId);
        if (tutorialData != null)
        {
            tutorial = GetInstance<CFPTGameTutorial, CFPTTutorialData>(tutorialData);
        }

        return tutorial;
    }
}

/// <summary>
/// Follows the same lookup pattern as the tutorial provider, but for steps; tutorials reach
/// GetTutorialStepInstance through the manager when preloading.
/// </summary>
public class CFPTTutorialStepProviderImpl : Provider
{
    public CFPTGameTutorialStep GetTutorialStepInstance(string tutorialStepId)
    {
        CFPTGameTutorialStep tutorialStep = null;

        CFPTTutorialStepData tutorialStepData = GetTutorialStepData(tutorialStepId);
        if (tutorialStepData != null)
        {
            tutorialStep = GetInstance<CFPTGameTutorialStep, CFPTTutorialStepData>(tutorialStepData);
        }

        return tutorialStep;
    }

    public CFPTGameTutorialStep GetTutorialStepPrefab(string tutorialStepId)
    {
        CFPTGameTutorialStep tutorialStep = null;

        CFPTTutorialStepData tutorialStepData = GetTutorialStepData(tutorialStepId);
        if (tutorialStepData != null)
        {
            tutorialStep = GetPrefab<CFPTGameTutorialStep, CFPTTutorialStepData>(tutorialStepData);
        }

        return tutorialStep;
    }

    public CFPTTutorialStepData GetTutorialStepData(string tutorialStepId)
    {
        return Singleton<CFPTDataManagerImpl>.Instance.GetTutorialStepData(tutorialStepId);
    }

    public CFPTGameTutorialStep GetTutorialStepFromScene(string tutorialStepId)
    {
        CFPTGameTutorialStep tutorialStep = null;

        if (string.IsNullOrEmpty(tutorialStepId) == false)
        {
            var tutorialSteps = GetTutorialStepsFromScene();
            if (tutorialSteps != null &&
                tutorialSteps.Count > 0)
            {
                foreach (var item in tutorialSteps)
                {
                    if (item != null && 
                        string.IsNullOrEmpty(item.Id) == false && 
                        item.Id.Equals(tutorialStepId))
                    {
                        tutorialStep = item;
                        break;
                    }
                }
            }
        }

        return tutorialStep;
    }

    public List<CFPTGameTutorialStep> GetTutorialStepsFromScene()
    {
        List<CFPTGameTutorialStep> tutorialSteps = new List<CFPTGameTutorialStep>();

        CFPTGameTutorialStep[] tutorialStepsAtScene = UnityEngine.Object.FindObjectsOfType<CFPTGameTutorialStep>();
        if (tutorialStepsAtScene != null &&
            tutorialStepsAtScene.Length > 0)
        {
            tutorialSteps = new List<CFPTGameTutorialStep>();
            tutorialSteps.AddRange(tutorialStepsAtScene);
        }

        return tutorialSteps;
    }
}
