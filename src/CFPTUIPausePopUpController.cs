/*
 * Pause popup actions. Both restart and return-to-menu record a game quit in analytics, then
 * finish the current game mode, and only then ask the loading manager to reload the scene or
 * switch to the main menu.
 */
#region Imports

using UnityEngine;

#endregion // Imports

public class CFPTUIPausePopUpController : UIPopUpController
{
    #region Methods

    public void Restart()
    {
        Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackGameQuit();
        Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.FinishGameMode();
        Singleton<CFPTLoadingManager>.Instance.ReloadScene();
    }

    public void GoToMainMenu()
    {
        Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackGameQuit();
        Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.FinishGameMode();
        Singleton<CFPTLoadingManager>.Instance.SwitchScene((int)CFPTSceneEnum.MainMenu, true);
    }

    #endregion // Methods
}
