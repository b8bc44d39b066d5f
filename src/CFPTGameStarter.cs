/*
 * Starts a match after a delay. It connects through the game matchmaker when one is assigned;
 * otherwise it force-initializes the game manager and its current mode and starts that mode
 * locally.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CFPTGameStarter : MonoBehaviour
{
    public CFPTRandomMatchmaker MatchMaker;
    public CFPTGameMatchmaker GameMatchMaker;
    public float StartDelay = 1;

    // Use this for initialization
    void Start()
    {
        // Invoke finds StartGame by its name, so renaming that method silently stops the game from
        // starting.
        Invoke("StartGame", StartDelay);
    }

    public void StartGame()
    {
        if (GameMatchMaker != null)
        {
            GameMatchMaker.Connect();
        }
        else
        {
            Singleton<CFPTGameManagerImpl>.Instance.Init(forceInit: true);

            if (Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode != null)
            {
                Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.Init(forceInit: true);
            }

            Singleton<CFPTGameManagerImpl>.Instance.StartCurrentGameMode();
        }
    }
}
