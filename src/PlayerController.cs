/*
 * Abstract component for a player. Init runs once unless forced, marking the player alive and
 * loading its data through a subclass hook. Enable and disable bind and unbind events, and every
 * frame passes its delta time to UpdateActions.
 */
using UnityEngine;

public abstract class PlayerController<T> : MonoBehaviour where T : PlayerData
{
    public PlayerControllerId Id;
    public T PlayerData;
    public bool IsInitialized { get; protected set; }

    #region Player Status
    public bool IsAlive { get; protected set; }
    #endregion

    #region Initialization
    public virtual void Init(bool forceInit = false)
    {
        if (IsInitialized == false || forceInit)
        {
            IsInitialized = true;
            InitActions(forceInit);
        }
    }

    protected virtual void OnEnable()
    {
        BindEvents();
    }

    protected virtual void OnDisable()
    {
        UnBindEvents();
    }

    protected virtual void Update()
    {
        // Runs every frame while enabled, also before Init has been called.
        UpdateActions(Time.deltaTime);
    }

    protected abstract void BindEvents();
    protected abstract void UnBindEvents();
    protected virtual void InitActions(bool forceInit)
    {
        IsAlive = true;
        LoadPlayerData();
    }
    #endregion

    protected abstract void LoadPlayerData();
    protected abstract void UpdateActions(float deltaTime);
}
