/*
 * Multiplayer HUD that shows only the local player's panel, based on CurrentPlayerId, and sends
 * the player back to the main menu when the match is left.
 */
using UnityEngine;

public class CFPTMPHudController : UIController
{
    public CFPTHudController Player1HUD;
    public CFPTHudController Player2HUD;

    /// <summary>
    /// Must be set before InitControllers runs; CFPTMPGameMode.InitHUD sets it.
    /// </summary>
    public PlayerControllerId CurrentPlayerId;

    protected override void LoadControllers()
    {
        base.LoadControllers();
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        // Any id other than Player01 shows the Player 2 panel.
        bool isPlayer1 = CurrentPlayerId == PlayerControllerId.Player01;

        // Change for Multiplayer use
        if (Player1HUD != null)
        {
            Player1HUD.gameObject.SetActive(isPlayer1);
            if(isPlayer1)
            {
                Player1HUD.Init(true);
            }
        }
        if (Player2HUD != null)
        {
            Player2HUD.gameObject.SetActive(!isPlayer1);
            if (!isPlayer1)
            {
                Player2HUD.Init(true);
            }
        }
    }

    /// <summary>
    /// Quits the match the same way GoToMainMenu does: it records the quit, finishes the mode,
    /// disconnects and loads the main menu.
    /// </summary>
    public virtual void RestartGame()
    {
        CFPTAnalyticsManager.Instance.TrackGameQuit();
        CFPTGameManager.Instance.CurrentGameMode.FinishGameMode();
        PhotonNetwork.Disconnect();
        CFPTLoadingManager.Instance.SwitchScene((int)CFPTSceneEnum.MainMenu, true);
    }

    public virtual void GoToMainMenu()
    {
        CFPTAnalyticsManager.Instance.TrackGameQuit();
        CFPTGameManager.Instance.CurrentGameMode.FinishGameMode();
        PhotonNetwork.Disconnect();
        CFPTLoadingManager.Instance.SwitchScene((int)CFPTSceneEnum.MainMenu, true);
    }
}
