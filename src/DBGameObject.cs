/*
 * Component base pairing an Id with a typed data record; Init runs InitActions once, or again when
 * called with forceInit.
 */
using UnityEngine;

public class DBGameObject<T> : MonoBehaviour where T : DBData
{
    public string Id;
    public T Data;

    #region Initialization
    public bool IsInitialized { get; protected set; }

    public virtual void Init(bool forceInit = false)
    {
        if (IsInitialized == false || forceInit)
        {
            IsInitialized = true;
            InitActions(forceInit);
        }
    }

    protected virtual void InitActions(bool forceInit)
    {
        // To implement in inheritors
    }
    #endregion
}
