/*
 * Generic base for building scene objects from database records. CreateGameObject by id looks the
 * record up, then asks subclasses for the prefab and for the instantiation, so a subclass supplies
 * only those three abstract steps. Init follows the same one-time guard as the other base classes.
 */
using UnityEngine;

public abstract class Factory<T, K> : MonoBehaviour where T : MonoBehaviour where K : DBData
{
    public Transform Container;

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

    protected virtual void InitActions(bool forceInit)
    {

    }

    protected abstract K GetGameObjectData(string objectDataId);
    protected abstract T GetPrefab(K objectData);
    protected abstract T InstantiateGameObject(T prefab, K objectData);

    public virtual T CreateGameObject(string objectDataId)
    {
        return CreateGameObject(GetGameObjectData(objectDataId));
    }

    /// <summary>
    /// Returns null, the default of T, with a warning when the record or its prefab is missing, so
    /// callers must check the result.
    /// </summary>
    public virtual T CreateGameObject(K objectData)
    {
        T instance = default(T);

        if (objectData == null)
        {
            Debug.LogWarning("[" + GetType().Name + "] Unable to get create object: null");
        }
        else
        {
            T prefab = GetPrefab(objectData);
            if (prefab == null)
            {
                Debug.LogWarning("[" + GetType().Name + "] Unable to get prefab: " + objectData.Id);
            }
            else
            {
                instance = InstantiateGameObject(prefab, objectData);
            }
        }

        return instance;
    }

    /// <summary>
    /// Falls back to this factory's own transform when no Container is assigned in the inspector.
    /// </summary>
    protected virtual Transform GetContainerTransform()
    {
        return Container != null ? Container : transform;
    }
}
