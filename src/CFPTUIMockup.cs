/*
 * Pop-up that chains to a next mockup and routes to main menu screens, closing itself before
 * asking the main menu, if assigned, to show the store or deck.
 */
using UnityEngine;

public class CFPTUIMockup : UIPopUpController
{
    public UIPopUpController NextMockup;

    public CFPTUIMainMenuController MainMenu;

    public GameObject CreateSection;

    public GameObject FriendsSection;

    public virtual void Next()
    {
        if (NextMockup != null)
        {
            NextMockup.Show();
        }
    }

    public void ShowStore()
    {
        Close();
        if (MainMenu != null)
        {
            MainMenu.ShowStore();
        }
    }

    public void ShowDeck()
    {
        Close();
        if (MainMenu != null)
        {
            MainMenu.ShowDeck();
        }
    }

    /// <summary>
    /// Only closes this pop-up; the main menu is not called.
    /// </summary>
    public void GoToMain()
    {
        Close();
    }
}
