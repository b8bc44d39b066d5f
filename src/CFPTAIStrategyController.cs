/*
 * Runs the AI for one player. At init it creates behaviour instances from the ids in its data
 * through the provider, passes them the controllers, and keeps and parents the ones that validate.
 * Each frame that it is initialized, started, not paused and activated, it accumulates time and
 * runs Analyze at the AnalysisPerSecond rate. Analyze refreshes player state and, when no
 * behaviour is active or the active one is cancellable or finished, collects the behaviours whose
 * preconditions hold, selects one, re-initializes it and executes it. ActiveBehaviour is set and
 * cleared by handlers for the behaviours' static events, subscribed in OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

public class CFPTAIStrategyController : DBGameObject<CFPTAIStrategyData> {

    public bool IsStarted {
        get;
        protected set;
    }

    public bool IsPaused {
        // Unity object truthiness is used on CurrentGameMode: with no game mode the AI is not
        // paused, and it is paused while a game mode exists but has not started.
        get { return Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode && !Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted; }
    }

    public bool IsActivated {
        get;
        protected set;
    }

    public CFPTAIGameStateController GameStateController {
        get;
        set;
    }

    /// <summary>
    /// Copied into each behaviour by LoadControllers, so it must be assigned before initialization.
    /// </summary>
    public CFPTPlayerController PlayerController;

    protected List<CFPTAIStrategyBehaviour> Behaviours;

    public CFPTAIStrategyBehaviour ActiveBehaviour {
        get;
        protected set;
    }

    /// <summary>
    /// Time accumulated toward the next Analyze; UpdateActions subtracts timeBetweenAnalysis from
    /// it each time Analyze runs.
    /// </summary>
    protected float timeFromLastAnalysis;
    protected float timeBetweenAnalysis;

    /// <summary>
    /// LoadControllers must run before InitControllers, because the latter initializes only the
    /// behaviours that were created and validated.
    /// </summary>
    protected override void InitActions(bool forceInit)
    {
        base.InitActions (forceInit);
        LoadData ();
        LoadControllers ();
        InitControllers ();
    }

    protected virtual void OnEnable() {
        // The events are static, so behaviours of other controllers also arrive here; the handlers
        // filter them.
        CFPTAIStrategyBehaviour.OnExecuted += CFPTAIStrategyBehaviour_OnExecuted;
        CFPTAIStrategyBehaviour.OnFinished += CFPTAIStrategyBehaviour_OnFinished;
    }

    protected virtual void OnDisable() {
        CFPTAIStrategyBehaviour.OnExecuted -= CFPTAIStrategyBehaviour_OnExecuted;
        CFPTAIStrategyBehaviour.OnFinished -= CFPTAIStrategyBehaviour_OnFinished;
    }

    protected void Update() {
        if (IsInitialized && IsStarted && !IsPaused && IsActivated) {
            UpdateActions (Time.deltaTime);
        }
    }

    public void Play() {
        IsStarted = true;
    }

    public void Stop () {
        IsStarted = false;
    }

    public void Activate(bool activate) {
        IsActivated = activate;
    }

    protected virtual void LoadData() {
        if (Data == null) {
            Debug.LogError ("[" + GetType ().Name + "] Data is null.");
        }
    }

    protected virtual void LoadControllers () {
        if(Data != null && Data.Behaviours != null) {
            // An existing list is reused, so initializing again appends a fresh set of behaviours.
            if (Behaviours == null)
            {
                Behaviours = new List<CFPTAIStrategyBehaviour>();
            }

            foreach (string behaviour in Data.Behaviours) {
                CFPTAIStrategyBehaviour behaviourInstance = GetAIStrategyBehaviour (behaviour);
                if (behaviourInstance != null) {
                    behaviourInstance.PlayerController = PlayerController;
                    behaviourInstance.GameStateController = GameStateController;
                    // Behaviours that fail Validate are already being destroyed and are not kept.
                    if (behaviourInstance.Validate ())
                    {
                        behaviourInstance.transform.SetParent(transform);
                        Behaviours.Add(behaviourInstance);
                    }
                    else {
                        Debug.LogWarning ("[" + GetType ().Name + "] Unable to validate behaviour. Id: " + behaviour);
                    }
                }
                else {
                    Debug.LogWarning ("[" + GetType ().Name + "] Unable to find behaviour. Id: " + behaviour);
                }
            }
        }
    }

    protected virtual void InitControllers () {
        if (Behaviours != null && Behaviours.Count > 0)
        {
            foreach (CFPTAIStrategyBehaviour behaviourInstance in Behaviours)
            {
                if (behaviourInstance != null)
                {
                    behaviourInstance.Init(true);
                }
            }
        }
        else {
            Debug.LogWarning ("[" + GetType ().Name + "] Unable to find behaviours for this strategy. Id: " + Id);
        }

        timeFromLastAnalysis = 0;
        // Example: AnalysisPerSecond 4 gives 0.25 seconds between analyses; 0, a negative value or
        // missing Data gives 1 second.
        if (Data != null && Data.AnalysisPerSecond > 0) {
            timeBetweenAnalysis = 1.0f / Data.AnalysisPerSecond ;
        }
        else {
            timeBetweenAnalysis = 1;
        }
    }

    /// <summary>
    /// Example with 0.25 seconds between analyses and 0.1-second frames: the counter reads 0.1,
    /// 0.2, then 0.3. On the next frame it drops to 0.05 and Analyze runs, and that frame's delta
    /// is not added.
    /// </summary>
    protected virtual void UpdateActions(float deltaTime) {
        if (timeFromLastAnalysis < timeBetweenAnalysis)
        {
            timeFromLastAnalysis += deltaTime;
        }
        else
        {
            timeFromLastAnalysis = timeFromLastAnalysis - timeBetweenAnalysis;
            Analyze();
        }
    }

    protected virtual void Analyze() {
        // GameStateController must have been assigned; the state is refreshed before any
        // precondition reads it.
        GameStateController.UpdatePlayersState();
        if (Behaviours != null && Behaviours.Count > 0)
        {
            if (ActiveBehaviour == null || ActiveBehaviour.IsCancellable || ActiveBehaviour.CheckPostCondition())
            {
                List<CFPTAIStrategyBehaviour> ableBehaviours = new List<CFPTAIStrategyBehaviour>();
                foreach (CFPTAIStrategyBehaviour behaviourInstance in Behaviours)
                {
                    if (behaviourInstance != null && behaviourInstance.CheckPreCondition())
                    {
                        // While a behaviour is active, a candidate must be a different behaviour
                        // flagged CancelActiveBehaviourIfAble.
                        if (ActiveBehaviour == null || (!behaviourInstance.Equals(ActiveBehaviour) && behaviourInstance.CancelActiveBehaviourIfAble))
                        {
                            ableBehaviours.Add(behaviourInstance);
                        }
                    }
                }
                CFPTAIStrategyBehaviour selectedBehaviour = SelectBehaviour(ableBehaviours);
                if (selectedBehaviour != null)
                {
                    selectedBehaviour.Init(true);
                    selectedBehaviour.Execute();
                }
            }
        }
    }

    /// <summary>
    /// Returns null for a null or empty list. Selection is random only when Data exists and
    /// SelectFirstAvailableBehaviour is false; otherwise the first candidate, in Behaviours order,
    /// is taken.
    /// </summary>
    protected virtual CFPTAIStrategyBehaviour SelectBehaviour(List<CFPTAIStrategyBehaviour> behaviours)
    {
        CFPTAIStrategyBehaviour ret = null;

        if (behaviours != null && behaviours.Count > 0)
        {
            if (Data != null && !Data.SelectFirstAvailableBehaviour)
            {
                // The integer overload of Random.Range excludes the maximum, so rnd is always a
                // valid index.
                int rnd = UnityEngine.Random.Range(0, behaviours.Count);
                ret = behaviours[rnd];
            }
            else
            {
                ret = behaviours[0];
            }
        }

        return ret;
    }

    /// <summary>
    /// Only behaviours owned by this controller become active.
    /// </summary>
    protected void CFPTAIStrategyBehaviour_OnExecuted(CFPTAIStrategyBehaviour behaviour) {
        if (Behaviours != null && Behaviours.Contains(behaviour)) {
            ActiveBehaviour = behaviour;
        }
    }

    /// <summary>
    /// Only the current active behaviour clears the slot; finishes from other behaviours are
    /// ignored.
    /// </summary>
    protected void CFPTAIStrategyBehaviour_OnFinished(CFPTAIStrategyBehaviour behaviour) {
        if (behaviour == ActiveBehaviour) {
            ActiveBehaviour = null;
        }
    }

    /// <summary>
    /// Creates a new behaviour instance by id through the provider singleton; it may return null,
    /// and callers check for that.
    /// </summary>
    protected CFPTAIStrategyBehaviour GetAIStrategyBehaviour(string behaviourId) {
        return Singleton<CFPTAIStrategyProviderImpl>.Instance.GetStrategyBehaviourInstance (behaviourId);
    }
}
