/*
 * Component that loads sprites from Resources paths; Init runs once unless forced, and its actions
 * are empty.
 */
using System;
using UnityEngine;

public class SpriteProviderImpl : MonoBehaviour
{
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

    protected virtual void InitActions(bool forceInit = false)
    {

    }
    #endregion

    /// <summary>
    /// Returns null for a null or empty path and for a path with no sprite; when loading throws, it
    /// logs the error and the exception and returns null.
    /// </summary>
    public virtual Sprite GetSpriteFromResourcePath(string resourcePath)
    {
        Sprite result = null;
        if (string.IsNullOrEmpty(resourcePath) == false)
        {
            try
            {
                result = Resources.Load<Sprite>(resourcePath);
            }
            catch (Exception ex)
            {
                Debug.LogError("[" + GetType().Name + "] Unable to load sprite from resource path: " + resourcePath);
                Debug.LogException(ex);
                result = null;
            }
        }
        return result;
    }
}
