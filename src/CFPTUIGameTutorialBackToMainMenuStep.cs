/*
 * Tutorial step that returns to the main menu. With ChangeScene off, starting it closes every
 * popup except the main menu controller and succeeds at once. With ChangeScene on, it asks the
 * loading manager to switch to the main menu scene. The scene-loaded subscription exists only
 * while the step is enabled, and the handler also requires IsStarted and the main menu scene id.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CFPTUIGameTutorialBackToMainMenuStep : CFPTGameTutorialStep
{
	public bool ChangeScene = false;

	protected override void BindEvents()
	{
		base.BindEvents();

		CFPTLoadingManager.OnSceneLoaded += CFPTLoadingManager_OnSeceneLoaded;
	}

	protected override void UnBindEvents()
	{
		CFPTLoadingManager.OnSceneLoaded -= CFPTLoadingManager_OnSeceneLoaded;

		base.UnBindEvents();
	}

	protected override void StartActions()
    {
        base.StartActions();

		if (ChangeScene == false)
		{
			UIPopUpController[] popups = GameObject.FindObjectsOfType<UIPopUpController>();
			if (popups != null &&
                popups.Length > 0)
			{
				foreach (var popup in popups)
				{
					if (popup is CFPTUIMainMenuController)
					{
						continue;
					}

					popup.Close();
				}
			}

			Success();
        } 
        else {
            // Succeeds only in the scene-loaded handler, once the main menu has loaded.
            Singleton<CFPTLoadingManager>.Instance.SwitchScene((int)CFPTSceneEnum.MainMenu, true);
        }
    }

	protected void CFPTLoadingManager_OnSeceneLoaded(int sceneId)
	{
		if (IsStarted && 
		    sceneId == (int)CFPTSceneEnum.MainMenu && 
		    ChangeScene)
		{
			Success();
		}
	}
}
