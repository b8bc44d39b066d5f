/*
 * Starts the multiplayer game StartDelay seconds after the scene starts: initialises the manager
 * and its current game mode, then starts that mode.
 */
using UnityEngine;

public class CFPTMPGameStarter : MonoBehaviour
{
    public float StartDelay = 1f;

    private void Start()
    {
        // Invoke calls the method by name, so renaming StartGame breaks this call without any
        // compile error.
        Invoke("StartGame", StartDelay);
    }

    public void StartGame()
    {
        CFPTMPGameManager.Instance.Init(true);
        if(CFPTMPGameManager.Instance.CurrentGameMode != null)
        {
            CFPTMPGameManager.Instance.CurrentGameMode.Init(true);
        }

        CFPTMPGameManager.Instance.StartCurrentGameMode();
    }
}
