/*
 * Base for managers. Init runs InitActions once unless forceInit is passed, and OnEnable and
 * OnDisable call the BindEvents and UnBindEvents hooks, so subscriptions last only while the
 * component is enabled.
 */
using UnityEngine;

public abstract class Manager : MonoBehaviour
{
    public bool IsInitialized { get; protected set; }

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
    }

    protected virtual void BindEvents()
    {

    }

    protected virtual void UnBindEvents()
    {

    }
}
