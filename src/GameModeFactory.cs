/*
 * Abstract scene component that creates game modes by id under a container transform.
 * CreateGameMode asks the subclass whether the id exists before instantiating it and returns null
 * otherwise.
 */
using UnityEngine;

public abstract class GameModeFactory<T> : MonoBehaviour where T : GameMode
{
    public Transform GameModesContainer;

    #region Initialization
    public bool IsInitialized { get; protected set; }

    public virtual void Init(bool forceInit = false)
    {
        if (IsInitialized == false || forceInit)
        {
            IsInitialized = true;
            InitActions();
        }
    }

    protected virtual void InitActions()
    {
        LoadGameModeContainer();
    }

    protected virtual void LoadGameModeContainer()
    {
        // Falls back to this object's own transform when no container is set.
        if (GameModesContainer == null)
        {
            GameModesContainer = transform;
        }
    }

    public virtual void ClearGameModeContainer()
    {
        if (GameModesContainer != null)
        {
            // Destroy is deferred to the end of the frame, so children stay in place and indexing
            // up to the count taken first reaches every one of them.
            int childCount = GameModesContainer.childCount;
            if (childCount > 0)
            {
                for (int i = 0; i < childCount; i++)
                {
                    Destroy(GameModesContainer.GetChild(i).gameObject);
                }
            }
        }
    }
    #endregion

    public virtual T CreateGameMode(int gameModeId)
    {
        T result = null;
        if (HasGameMode(gameModeId))
        {
            result = InstantiateGameMode(gameModeId);
        }
        return result;
    }

    public abstract bool HasGameMode(int gameModeId);
    public abstract T InstantiateGameMode(int gameModeId);
}
