/*
 * Tutorial step that opens the deck screen. Tap finds the main menu in the scene and, if it has a
 * deck panel, succeeds the step and shows the deck. When the step data waits for an event, closing
 * a popup while the step is started shows the step.
 */
using UnityEngine;

public class CFPTUIGameTutorialOpenDeckStep : CFPTGameTutorialStep
{
    protected override void BindEvents()
    {
        base.BindEvents();

        UIPopUpController.OnClosed += UIPopUpController_OnClosed;
    }

    protected override void UnBindEvents()
    {
        UIPopUpController.OnClosed -= UIPopUpController_OnClosed;

        base.UnBindEvents();
    }

    public void Tap()
    {
        CFPTUIMainMenuController mainMenu = Object.FindObjectOfType<CFPTUIMainMenuController>();
        if (mainMenu != null && mainMenu.Deck != null)
        {
            Success();
            mainMenu.Deck.Show();
        }
    }

    protected void UIPopUpController_OnClosed(UIPopUpController popUp)
    {
        // Any popup closing counts; the popup is only checked for null.
        if (IsStarted && popUp != null && Data != null && Data.WaitForEventToShow)
        {
            Show();
        }
    }
}
