/*
 * Abstract base for a game mode. Init loads and initializes controllers through subclass hooks.
 * StartGameMode and FinishGameMode run start and finish actions and raise static events shared by
 * all modes. IsStarted gates both transitions: start runs only when not started, finish only when
 * started. Helpers find controllers in the scene and initialize managers and providers, warning
 * when one is missing.
 */
using UnityEngine;

public abstract class GameMode : MonoBehaviour
{
    public int Id;

    /// <summary>
    /// Static, so subscribers hear every mode's start and finish and receive that mode as the
    /// argument.
    /// </summary>
    public static event System.Action<GameMode> OnGameModeStarted;
    public static event System.Action<GameMode> OnGameModeFinished;

    #region Initialization
    public bool IsInitialized { get; protected set; }
    public bool IsStarted { get; protected set; }
    public bool IsGameFinished { get; protected set; }

    public virtual void Init(bool forceInit = false)
    {
        if (IsInitialized == false || forceInit)
        {
            IsInitialized = true;
            InitActions();
        }
    }

    /// <summary>
    /// Events are bound while the component is enabled and unbound when it is disabled; the base
    /// hooks are empty.
    /// </summary>
    protected virtual void OnEnable()
    {
        BindEvents();
    }

    protected virtual void OnDisable()
    {
        UnBindEvents();
    }

    protected virtual void BindEvents()
    {
        
    }

    protected virtual void UnBindEvents()
    {
        
    }

    protected virtual void InitActions()
    {
        LoadControllers();
        InitControllers();
    }
    #endregion

    public virtual void StartGameMode()
    {
        // IsGameFinished is cleared on every call, even when the mode is already started and
        // nothing else runs.
        IsGameFinished = false;
        if (IsStarted == false)
        {
            StartActions();
            NotifyGameModeStarted();
        }
    }

    public virtual void FinishGameMode()
    {
        // Marks the game finished even if the mode never started, but then skips FinishActions and
        // the event.
        IsGameFinished = true;
        if (IsStarted)
        {
            FinishActions();
            NotifyGameModeFinished();
        }
    }

    /// <summary>
    /// Pausing clears IsStarted, so while paused FinishGameMode skips FinishActions and its event,
    /// and StartGameMode runs StartActions and raises the started event again.
    /// </summary>
    public virtual void PauseGameMode(bool pause)
    {
        IsStarted = !pause;
    }

    protected virtual void StartActions()
    {
        // Overrides must call base so IsStarted changes; start and finish gating depends on it.
        IsStarted = true;
    }
    protected virtual void FinishActions()
    {
        IsStarted = false;
    }

    protected virtual void NotifyGameModeStarted()
    {
        if (OnGameModeStarted != null)
        {
            OnGameModeStarted(this);
        }
    }

    protected virtual void NotifyGameModeFinished()
    {
        if (OnGameModeFinished != null)
        {
            OnGameModeFinished(this);
        }
    }

    /// <summary>
    /// The parameter is passed by reference, so the found object is stored in the caller's field.
    /// </summary>
    protected virtual void LoadController<T>(ref T internalController) where T : MonoBehaviour
    {
        if (internalController == null)
        {
            internalController = FindObjectOfType<T>();
        }
        if (internalController == null)
        {
            Debug.LogWarning("[GameMode] Unable to load Controller: " + typeof(T).Name);
        }
    }

    protected virtual void InitManager<T>(T internalManager, bool forceInit = false) where T : Manager
    {
        if (internalManager != null)
        {
            internalManager.Init(forceInit);
        }
        else
        {
            Debug.LogWarning("[GameMode] Unable to initialize Manager: " + typeof(T).Name);
        }
    }

    protected virtual void InitProvider<T>(T internalProvider, bool forceInit = false) where T : Provider
    {
        if (internalProvider != null)
        {
            internalProvider.Init(forceInit);
        }
        else
        {
            Debug.LogWarning("[GameMode] Unable to initialize Provider: " + typeof(T).Name);
        }
    }

    protected abstract void LoadControllers();

    protected abstract void InitControllers();
}
