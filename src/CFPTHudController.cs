/*
 * Wires the in-match HUD. On load it fetches both players' controllers from the current game mode,
 * then initialises the game timer and the two player panels with them, so LoadControllers has to
 * run before InitControllers. It also offers restart and pause actions for UI buttons, and it
 * listens for the game mode's party-time event to show a message popup carrying the added mana
 * regeneration.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTHudController : UIController
{
    public CFPTUIPlayerController Player1UIController;

    public CFPTUIPlayerController Player2UIController;
    
    public UIGameTimer GameTimer;
    
    public CFPTPlayerController Player1Controller;

    public CFPTPlayerController Player2Controller;

    public CFPTUIPausePopUpController PausePopUp;

    public CFPTUIPartyTimeMessageController PartyTimeMessagePopUp;

    protected override void BindEvents()
    {
        base.BindEvents();

        // Static event subscription; UnBindEvents removes it before the base teardown, mirroring
        // this order.
        CFPTGameMode.OnPartyTimeStarted += CFPTGameMode_OnPartyTimeStarted;
    }

    protected override void UnBindEvents()
    {
        CFPTGameMode.OnPartyTimeStarted -= CFPTGameMode_OnPartyTimeStarted;

        base.UnBindEvents();
    }

    protected override void LoadControllers()
    {
        base.LoadControllers();

        // Overwrites any controllers assigned in the inspector with the ones from the running game
        // mode.
        Player1Controller = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetPlayerController(PlayerControllerId.Player01);
        Player2Controller = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetPlayerController(PlayerControllerId.Player02);
    }

    protected override void InitControllers()
    {
        if (GameTimer != null)
        {
            GameTimer.Init(true);
        }

        if (Player1UIController != null)
        {
            Player1UIController.Init(Player1Controller, false);
        }

        if (Player2UIController != null)
        {
            Player2UIController.Init(Player2Controller, false);
        }
    }

    public void RestartGame()
    {
        // Restart reloads the whole current scene through the loading manager instead of resetting
        // state in place.
        Singleton<CFPTLoadingManager>.Instance.ReloadScene();
    }

    public void ShowPause()
    {
        if (PausePopUp != null)
        {
            PausePopUp.Show();
        }
    }

    protected void CFPTGameMode_OnPartyTimeStarted(float manaRegenAdded)
    {
        if (PartyTimeMessagePopUp != null)
        {
            // The value is set before Show so the popup already has it when it appears.
            PartyTimeMessagePopUp.ManaRegenAdded = manaRegenAdded;
            PartyTimeMessagePopUp.Show();
        }
    }
}
