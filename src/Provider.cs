/*
 * Base for providers that load prefabs from Resources and clone them for database records.
 * GetInstance calls GetPrefab, instantiates the result and stamps it with the record's id and
 * data. Each failing step logs a warning and yields null. Init and the enable hooks follow the
 * same pattern as the other base classes.
 */
using UnityEngine;

public abstract class Provider : MonoBehaviour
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

    /// <summary>
    /// The record must be non-null with a non-empty ResourcePath, which goes unchanged to
    /// Resources.Load as a path relative to a Resources folder, without extension.
    /// </summary>
    public virtual T GetPrefab<T, K>(K data) where T : DBGameObject<K> where K : DBData
    {
        T instance = null;

        if (data != null && !string.IsNullOrEmpty(data.ResourcePath))
        {
            instance = Resources.Load<T>(data.ResourcePath);
            if (instance == null)
            {
                Debug.LogWarning("[" + GetType().Name + "] Unable to get prefab: " + data.Id);
            }
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] Unable to get data. " + data);
        }

        return instance;
    }

    public virtual T GetInstance<T, K>(K data) where T : DBGameObject<K> where K : DBData
    {
        T instance = null;
        T prototype = GetPrefab<T, K>(data);

        if (prototype != null)
        {
            instance = Instantiate(prototype);
            if (instance == null)
            {
                Debug.LogWarning("[" + GetType().Name + "] Unable to get instance: " + data.Id);
            }
            else
            {
                // The clone's GameObject name and Id both take the record id, and Data links back
                // to the record itself.
                instance.name = data.Id;
                instance.Id = data.Id;

                instance.Data = data;
            }
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] Unable to get prefab: " + (data != null ? data.Id : null));
        }

        return instance;
    }
}
