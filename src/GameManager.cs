/*
 * Manager that owns the current game mode and a factory for new ones. Init finds each in the scene
 * if not already set, and ChangeGameMode finishes the current mode, creates the requested one from
 * the factory and starts it.
 */
using UnityEngine;

public class GameManager<T> : Manager where T : GameMode
{
    public T CurrentGameMode { get; protected set; }
    public GameModeFactory<T> GameModeFactory { get; protected set; }

    protected override void InitActions(bool forceInit)
    {
        LoadGameModeFactory();
        LoadCurrentGameMode();
    }

    protected virtual void LoadGameModeFactory()
    {
        if (GameModeFactory == null)
        {
            GameModeFactory = FindObjectOfType<GameModeFactory<T>>();
        }
    }

    protected virtual void LoadCurrentGameMode()
    {
        if (CurrentGameMode == null)
        {
            CurrentGameMode = FindObjectOfType<T>();
        }
    }

    public virtual void ChangeGameMode(int newGameModeId)
    {
        // Requesting the id already running does nothing; with no current mode, any id is created.
        if (CurrentGameMode == null || CurrentGameMode.Id != newGameModeId)
        {
            FinishCurrentGameMode();
            // If the factory has no such mode, CurrentGameMode becomes null after the old one was
            // finished.
            CurrentGameMode = GameModeFactory.CreateGameMode(newGameModeId);
            if (CurrentGameMode != null)
            {
                CurrentGameMode.StartGameMode();
            }
        }
    }

    public virtual void StartCurrentGameMode()
    {
        if (CurrentGameMode != null)
        {
            CurrentGameMode.StartGameMode();
        }
    }

    public virtual void FinishCurrentGameMode()
    {
        if (CurrentGameMode != null)
        {
            CurrentGameMode.FinishGameMode();
        }
    }
}
