/*
 * Base behaviour for controllers with a one-time Init guard, an activation flag and overridable
 * hooks. Init runs InitActions, which loads data, then loads sub-controllers, then initializes
 * them, in that order. OnEnable and OnDisable bind and unbind events, and Activate is ignored
 * until Init has run.
 */
using UnityEngine;

public abstract class Controller : MonoBehaviour
{
    public bool IsInitialized { get; protected set; }
    public bool IsActivated { get; protected set; }

    /// <summary>
    /// Passing forceInit reruns the whole InitActions chain even after the first initialization.
    /// </summary>
    public virtual void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            IsInitialized = true;

            Debug.Log("[" + GetType().Name + "] Initialized.");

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

    protected virtual void InitActions(bool forceInit)
    {
        LoadData();
        LoadControllers();
        InitControllers();
    }

    protected virtual void BindEvents()
    {

    }

    protected virtual void UnBindEvents()
    {

    }

    protected virtual void LoadData()
    {

    }

    protected virtual void LoadControllers()
    {

    }

    protected virtual void InitControllers()
    {

    }

    public virtual void Activate(bool activate)
    {
        if (IsInitialized)
        {
            ActivateActions(activate);
        }
    }

    public virtual void Reset()
    {
        IsActivated = false;
    }

    protected virtual void ActivateActions(bool activate)
    {
        IsActivated = activate;
    }
}
