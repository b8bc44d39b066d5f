/*
 * Runs a blocking dialog whose text and link come from the config manager, offering quit,
 * accept-and-continue, or opening the block URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIBlockGamePopUpController : UIPopUpController
{
    public Text MessageText;

    /// <summary>
    /// Shows the config's block message.
    /// </summary>
    protected override void ShowActions()
    {
        base.ShowActions();
        if (MessageText != null)
        {
            MessageText.text = Singleton<CFPTConfigManagerImpl>.Instance.ConfigData.BlockDialogMessage;
        }
    }

    public void QuitGame()
    {
        Debug.Log("[" + GetType().Name + "] Quitting game.");
        Application.Quit();
    }

    public void Accept()
    {
        Debug.Log("[" + GetType().Name + "] Closing blocking dialog.");
        Close();
        // The splash flow goes on only after the dialog is closed.
        CFPTSplashGameMode.Continue();
    }

    public void GoToBlockUrl()
    {
        // Without config data or a URL, the game quits instead of leaving the dialog open.
        if(Singleton<CFPTConfigManagerImpl>.Instance.ConfigData != null && !string.IsNullOrEmpty(Singleton<CFPTConfigManagerImpl>.Instance.ConfigData.BlockDialogUrl))
        {
            Application.OpenURL(Singleton<CFPTConfigManagerImpl>.Instance.ConfigData.BlockDialogUrl);
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] Unable to open blocking url.");
            QuitGame();
        }
    }
}
