/*
 * Tutorial step whose Tap, once the step is started and shown, starts play from the main menu and
 * succeeds, or fails if no main menu is in the scene.
 */
using UnityEngine;

public class CFPTUIGameTutorialPressBattleStep : CFPTGameTutorialStep
{
    public void Tap()
    {
        if (IsStarted && IsShowed)
        {
            CFPTUIMainMenuController mainMenu = Object.FindObjectOfType<CFPTUIMainMenuController>();
            if (mainMenu != null)
            {
                mainMenu.Play();
                Success();
            }
            else
            {
                Fail();
            }
        }
    }
}
