/*
 * Pop-up shown while waiting for an opponent. It shows itself on enable and listens for a player
 * joining, for the bet reveal finishing and for matchmaking being cancelled. A full room, or a
 * cancel that hands over to the AI, starts the bet reveal and blocks cancelling through
 * IsStartingGame. When the reveal ends, the pop-up either closes for online play or switches to
 * the single-player scene. A cancel without the AI refunds the arena fee and returns to the main
 * menu.
 */
using UnityEngine;

public class CFPTUISearchOpponentPopUp : UIPopUpController
{
    #region PUBLIC_VARIABLES

    public CFPTUISearchOpponentPlayerController SearchOpponentPlayerController;
    public CFPTUIPlayerInfoController PlayerInfoController;
    public CFPTUISearchOpponentBetController BetController;
    public GameObject CancelButton;
    /// <summary>
    /// Becomes true once the bet reveal starts, after which Cancel is ignored. InitControllers sets
    /// it back to false.
    /// </summary>
    public bool IsStartingGame
    {
        get;
        protected set;
    }

    #endregion

    #region PROTECTED_VARIABLES

    /// <summary>
    /// Decides what happens when the reveal ends: true switches to the single-player scene, false
    /// only closes the pop-up.
    /// </summary>
    protected bool GoToSingleOnOpponentFound;

    #endregion

    #region PROTECTED_METHODS

    protected override void OnEnable()
    {
        base.OnEnable();
        Show();
    }

    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTPlayerController.OnPlayerJoined += HandheldOnPlayerJoined;
        CFPTUISearchOpponentBetController.OnOpponentFound += HandheldOnOpponentFound;
        CFPTGameMatchmaker.OnCancelMatchmaking += HandheldOnCancelMatchmaking;
    }

    protected override void UnBindEvents()
    {
        base.UnBindEvents();
        CFPTPlayerController.OnPlayerJoined -= HandheldOnPlayerJoined;
        CFPTUISearchOpponentBetController.OnOpponentFound -= HandheldOnOpponentFound;
        CFPTGameMatchmaker.OnCancelMatchmaking -= HandheldOnCancelMatchmaking;
    }

    protected override void ShowActions()
    {
        base.ShowActions();
        Init(true);
        // Cleared on every show, so a flag left by an earlier cancel to the AI does not carry
        // over.
        GoToSingleOnOpponentFound = false;
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        IsStartingGame = false;
        if (SearchOpponentPlayerController != null)
        {
            SearchOpponentPlayerController.Init(true);
        }
        if (PlayerInfoController != null)
        {
            PlayerInfoController.Init(true);
        }
    }

    /// <summary>
    /// Adds the arena's coin and points registration fees back to the player and saves. It does
    /// nothing without a stored arena id, and it still saves, with no change, if the arena data is
    /// missing.
    /// </summary>
    protected void ReturnFee()
    {
        string arenaId = PlayerPrefs.GetString("selectedArenaId", string.Empty);
        if (!string.IsNullOrEmpty(arenaId))
        {
            Singleton<CFPTArenaManagerImpl>.Instance.Init(false);
            Singleton<CFPTPlayerManagerImpl>.Instance.Init(false);
            CFPTArenaData arenaData = Singleton<CFPTArenaManagerImpl>.Instance.GetArenaData(arenaId);
            if (arenaData != null)
            {
                Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins += arenaData.AccesRequirementData.CoinsRegistrationFee;
                Singleton<CFPTPlayerManagerImpl>.Instance.Player.Points += arenaData.AccesRequirementData.PointsRegistrationFee;
            }
            Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();
        }
    }

    protected void GoToSingle()
    {
        Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.FinishGameMode();
        CFPTLoadingManager.Instance.SwitchScene(2, true);
    }

    protected void GoToMainMenu()
    {
        Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.FinishGameMode();
        CFPTLoadingManager.Instance.SwitchScene((int)CFPTSceneEnum.MainMenu, true);
    }

    #endregion

    #region PUBLIC_METHODS

    public void Cancel()
    {
        if (!IsStartingGame)
        {
            Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("UiMultiplayerCancel", gameObject);
            CFPTGameMatchmaker matchmaker = FindObjectOfType<CFPTGameMatchmaker>();
            if (matchmaker != null)
            {
                matchmaker.CancelMatchmaking(false);
            }
        }
    }

    protected void ShowBetController()
    {
        IsStartingGame = true;
        // BetController is used without a null check, so it must be assigned.
        BetController.gameObject.SetActive(true);
        BetController.Init(true);
    }

    #endregion

    protected void HandheldOnPlayerJoined(CFPTPlayerController player)
    {
        // Reads PhotonNetwork.room directly, so this must fire only while in a room. Only a full
        // room starts the reveal; the first player to join alone does nothing here.
        if (PhotonNetwork.room.PlayerCount >= PhotonNetwork.room.MaxPlayers)
        {
            GoToSingleOnOpponentFound = false;
            ShowBetController();
        }
    }

    protected void HandheldOnCancelMatchmaking(bool goToSingle)
    {
        bool disableAI = Singleton<CFPTConfigManagerImpl>.Instance.ConfigData.DisableAI;
        // The AI path is taken only when the cancel asks for it and the config does not disable
        // AI. Otherwise the fee is refunded and the player is sent to the main menu.
        if (goToSingle && !disableAI)
        {
            if (SearchOpponentPlayerController != null)
            {
                SearchOpponentPlayerController.AIConnected();
            }
            GoToSingleOnOpponentFound = true;
            ShowBetController();
        }
        else
        {
            ReturnFee();
            GoToMainMenu();
        }
    }

    protected void HandheldOnOpponentFound()
    {
        // Runs when the bet reveal raises OnOpponentFound. The flag set by the join or cancel
        // handler chooses the single-player scene or simply closing.
        if (GoToSingleOnOpponentFound)
        {
            GoToSingle();
        }
        else
        {
            Close();
        }
    }

}
