/*
 * Main menu pop-up that sets up its sub-controllers (player info, arena selector, chest slots,
 * timed reward) and opens the other menu pop-ups on request. BindEvents subscribes to static
 * events from managers and pop-ups, so every handler here either filters by id or acts for the
 * whole menu; UnBindEvents must remove the same set. Play, PlaySingle and PlayMulti resolve an
 * arena, charge its registration fees and switch scene, using MessagePopUp for the
 * not-enough-coins notice. The arenaData field lets the accept handler close that notice.
 * canShowQuitMessage, toggled whenever any pop-up shows or closes, gates the back-button exit
 * prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIMainMenuController : UIPopUpController
{
    #region Properties

    [Header("Controllers")]
    public CFPTUIPlayerInfoController PlayerInfoController;
    public CFPTUIArenaSelectorController ArenaSelectorController;
    public CFPTUIChestSlotsController ChestSlotsController;
    public CFPTUITimedRewardController TimedRewardController;
    [Header("PopUps")]
    public UIPopUpController Deck;
    public UIPopUpController Store;
    public UIPopUpController Settings;
    public UIPopUpController CharacterSelection;
    public CFPTUIChestInfoPopUp ChestInfoPopUp;
    public CFPTUIOpenChestPopUpController OpenChest;
    public UIPopUpController ChangeName;
    public CFPTUIConfirmPopUpController MessagePopUp;
    public CFPTUIArenaListPopUpController ArenaListPopUp;
    public UIPopUpController LevelUpPopUp;
    /// <summary>
    /// Arena resolved by the last PlaySingle or PlayMulti call.
    /// CFPTUIConfirmPopUpController_OnAccepted compares its Id with the confirm id so that it
    /// closes only the fee notice those methods raised.
    /// </summary>
    protected CFPTArenaData arenaData;
    /// <summary>
    /// True after init or after any pop-up closes, and false after any pop-up shows;
    /// BackButtonActions offers the exit prompt only while it is true.
    /// </summary>
    protected bool canShowQuitMessage;

    #endregion

    #region Bind/Unbind Events

    /// <summary>
    /// Binds the events.
    /// </summary>
    protected override void BindEvents()
    {
        base.BindEvents();

        // These are static events, so the handlers fire for every publisher, not only this menu's
        // children. Each one added here is removed in UnBindEvents; otherwise a destroyed menu
        // would keep receiving them.
        CFPTPlayerManagerImpl.OnPlayerDataChanged += CFPTPlayerManagerImpl_OnPlayerDataChanged;
        CFPTChestManagerImpl.OnChestOpened += CFPTChestManagerImpl_OnChestOpened;
        CFPTUIChestController.OnChestClicked += HandheldOnChestClicked;
        CFPTUIConfirmPopUpController.OnAccepted += CFPTUIConfirmPopUpController_OnAccepted;
        CFPTUIConfirmPopUpController.OnConfirmed += CFPTUIConfirmPopUpController_OnConfirm;
        CFPTUIConfirmPopUpController.OnRejected += CFPTUIConfirmPopUpController_OnRejected;
        CFPTPlayerManagerImpl.OnPlayerReachNewLevel += CFPTPlayerManagerImpl_OnPlayerReachNewLevel;
        // Any pop-up, including this menu's own confirm dialog, toggles canShowQuitMessage through
        // these two handlers.
        UIPopUpController.OnClosed += UIPopUpController_Onclosed;
        UIPopUpController.OnShowed += UIPopUpController_OnShowed;
        CFPTTutorialManagerImpl.OnAllTutorialsCompleted += CFPTTutorialManagerImpl_OnAllTutorialsCompleted;
    }

    /// <summary>
    /// Uns the bind events.
    /// </summary>
    protected override void UnBindEvents()
    {
        CFPTPlayerManagerImpl.OnPlayerDataChanged -= CFPTPlayerManagerImpl_OnPlayerDataChanged;
        CFPTChestManagerImpl.OnChestOpened -= CFPTChestManagerImpl_OnChestOpened;
        CFPTUIChestController.OnChestClicked -= HandheldOnChestClicked;
        CFPTUIConfirmPopUpController.OnAccepted -= CFPTUIConfirmPopUpController_OnAccepted;
        CFPTUIConfirmPopUpController.OnConfirmed -= CFPTUIConfirmPopUpController_OnConfirm;
        CFPTUIConfirmPopUpController.OnRejected -= CFPTUIConfirmPopUpController_OnRejected;
        CFPTPlayerManagerImpl.OnPlayerReachNewLevel -= CFPTPlayerManagerImpl_OnPlayerReachNewLevel;
        UIPopUpController.OnClosed -= UIPopUpController_Onclosed;
        UIPopUpController.OnShowed -= UIPopUpController_OnShowed;
        CFPTTutorialManagerImpl.OnAllTutorialsCompleted -= CFPTTutorialManagerImpl_OnAllTutorialsCompleted;

        // Base unbinding runs last, mirroring BindEvents, where base binding runs first.
        base.UnBindEvents();
    }

    #endregion

    #region Init/Refresh

    /// <summary>
    /// Loads the controllers.
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();

        // Only fields left empty in the inspector are looked up in the hierarchy.
        // TimedRewardController has no such fallback and stays null unless it is assigned.
        if (PlayerInfoController == null)
        {
            PlayerInfoController = GameObjecUtils.GetComponentInHierarchy<CFPTUIPlayerInfoController>(this.gameObject);
        }

        if (ArenaSelectorController == null)
        {
            ArenaSelectorController = GameObjecUtils.GetComponentInHierarchy<CFPTUIArenaSelectorController>(this.gameObject);
        }

        if (ChestSlotsController == null)
        {
            ChestSlotsController = GameObjecUtils.GetComponentInHierarchy<CFPTUIChestSlotsController>(this.gameObject);
        }
    }

    /// <summary>
    /// Inits the controllers.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();

        // Each assigned controller is re-initialised with forceInit true; missing ones are
        // skipped.
        if (PlayerInfoController != null)
        {
            PlayerInfoController.Init(true);
        }

        if (ArenaSelectorController != null)
        {
            ArenaSelectorController.Init(true);
        }

        if (ChestSlotsController != null)
        {
            ChestSlotsController.Init(true);
        }

        if (TimedRewardController != null)
        {
            TimedRewardController.Init(true);
        }

        // Re-arms the exit prompt, since init also runs again once all tutorials complete.
        canShowQuitMessage = true;

        Refresh();
    }

    /// <summary>
    /// Pushes a redraw to each assigned sub-controller; it is called after init and whenever player
    /// data changes.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        if (PlayerInfoController != null)
        {
            PlayerInfoController.Refresh();
        }

        if (ArenaSelectorController != null)
        {
            ArenaSelectorController.Refresh();
        }

        if (ChestSlotsController != null)
        {
            ChestSlotsController.Refresh();
        }

        if (TimedRewardController != null)
        {
            TimedRewardController.Refresh();
        }
    }

    protected override void BackButtonActions()
    {
        // The back button does nothing while canShowQuitMessage is false or when no MessagePopUp
        // is assigned.
        if (MessagePopUp != null && canShowQuitMessage)
        {
            CFPTUIConfirmMessageData confirmMessageData = new CFPTUIConfirmMessageData();
            confirmMessageData.Message = "Are you sure you want to exit?";

            // OnConfirm and OnRejected match this "Exit" id: confirming quits the application, and
            // rejecting closes the dialog.
            MessagePopUp.SetId("Exit");
            MessagePopUp.SetDialogConfig(confirmMessageData, true, true, false, true, false);
            MessagePopUp.Show();
        }
    }

    #endregion

    #region Actions

    public void Play()
    {
        // Single play is used while any tutorial is incomplete or when config disables
        // multiplayer; PlayMulti runs only when both checks pass.
        bool disableMultiplayer = Singleton<CFPTConfigManagerImpl>.Instance.ConfigData.DisableMultiplayer;

        if (!Singleton<CFPTTutorialManagerImpl>.Instance.AllTutorialsCompleted() || disableMultiplayer)
        {
            PlaySingle();
        }
        else
        {
            PlayMulti();
        }
    }

    public void PlaySingle()
    {
        // The "selectedArenaId" preference is used when it is non-empty, otherwise the player's
        // last played arena. PlayerPrefs is read twice: once for the test and once for the value.
        string arenaId = !string.IsNullOrEmpty(PlayerPrefs.GetString("selectedArenaId", string.Empty)) ? PlayerPrefs.GetString("selectedArenaId", string.Empty) : Singleton<CFPTPlayerManagerImpl>.Instance.Player.LastPlayedArena;

        if (!string.IsNullOrEmpty(arenaId))
        {
            // An unknown arena id returns null here, and the method then ends with no message and
            // no scene change.
            arenaData = Singleton<CFPTArenaManagerImpl>.Instance.GetArenaData(arenaId);

            if (arenaData != null)
            {
                // As in PlayMulti, no fee is taken and no match starts when the player has too
                // few coins for the fee.
                if (Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins < arenaData.AccesRequirementData.CoinsRegistrationFee)
                {
                    if (MessagePopUp != null)
                    {
                        CFPTUIConfirmMessageData confirmMessageData = new CFPTUIConfirmMessageData();
                        confirmMessageData.Message = "You don\'t have enough coins to pay the fee.";

                        confirmMessageData.CounterType = CFPTUICounterType.SoftCoin;
                        confirmMessageData.CounterValue = arenaData.AccesRequirementData.CoinsRegistrationFee.ToString();
                        confirmMessageData.ShowCounter = true;

                        MessagePopUp.SetDialogConfig(confirmMessageData, true, false, false, false, true);
                        MessagePopUp.SetId(arenaData.Id);
                        MessagePopUp.Show();
                    }
                    return;
                }

                // The coin fee is subtracted directly from the player's economy, and the points
                // fee is applied as a negative arena point change. For example, 150 coins and a
                // 100-coin fee leave 50 coins.
                Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins -= arenaData.AccesRequirementData.CoinsRegistrationFee;
                Singleton<CFPTPlayerManagerImpl>.Instance.AddPlayerArenaPoints(arenaId, -arenaData.AccesRequirementData.PointsRegistrationFee);

                Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackGameStartIntent();

                // Single play loads scene index 2; PlayMulti loads index 3 instead.
                Singleton<CFPTLoadingManager>.Instance.SwitchScene(2, true);
            }
        }
        else
        {
            // Reached when both the preference and LastPlayedArena are empty.
            Debug.LogError("Dear Developer -- ArenaId is NULL");
        }
    }

    public void PlayMulti()
    {
        // Arena resolution is the same as in PlaySingle.
        string arenaId = !string.IsNullOrEmpty(PlayerPrefs.GetString("selectedArenaId", string.Empty)) ? PlayerPrefs.GetString("selectedArenaId", string.Empty) : Singleton<CFPTPlayerManagerImpl>.Instance.Player.LastPlayedArena;

        if (!string.IsNullOrEmpty(arenaId))
        {
            arenaData = Singleton<CFPTArenaManagerImpl>.Instance.GetArenaData(arenaId);

            if (arenaData != null)
            {
                int coins = Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins;

                // Coins equal to the fee are enough. With a 100-coin fee, 100 coins leave 0 and
                // the match starts, while 99 coins show the notice with the counter "100" instead.
                if (coins >= arenaData.AccesRequirementData.CoinsRegistrationFee)
                {
                    Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins -= arenaData.AccesRequirementData.CoinsRegistrationFee;
                    Singleton<CFPTPlayerManagerImpl>.Instance.AddPlayerArenaPoints(arenaId, -arenaData.AccesRequirementData.PointsRegistrationFee);

                    Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackGameStartIntent();

                    Singleton<CFPTLoadingManager>.Instance.SwitchScene(3, true);
                }
                else
                {
                    if (MessagePopUp != null)
                    {
                        CFPTUIConfirmMessageData confirmMessageData = new CFPTUIConfirmMessageData();
                        confirmMessageData.Message = "You don\'t have enough coins to pay the fee.";

                        confirmMessageData.CounterType = CFPTUICounterType.SoftCoin;
                        confirmMessageData.CounterValue = arenaData.AccesRequirementData.CoinsRegistrationFee.ToString();
                        confirmMessageData.ShowCounter = true;

                        MessagePopUp.SetDialogConfig(confirmMessageData, true, false, false, false, true);
                        // Using the arena id as the dialog id is what lets OnAccepted recognise
                        // and close this notice.
                        MessagePopUp.SetId(arenaData.Id);
                        MessagePopUp.Show();
                    }
                }
            }
        }
        else
        {
            Debug.LogError("Dear Developer -- ArenaId is NULL");
        }
    }

    public void ShowDeck()
    {
        if (Deck != null)
        {
            Deck.Show();
        }
    }

    public void ShowStore()
    {
        if (Store != null)
        {
            Store.Show();
        }
    }

    public void ShowSettings()
    {
        if (Settings != null)
        {
            Settings.Show();

            // Settings analytics is tracked only when the pop-up exists and has been shown.
            Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackSettings();
        }
    }

    public void ShowOpenChest()
    {
        if (OpenChest != null)
        {
            OpenChest.Show();
        }
    }

    public void ShowCharacterSelection()
    {
        if (CharacterSelection != null)
        {
            CharacterSelection.Show();
        }
    }

    public void ShowChestInfo()
    {
        if (ChestInfoPopUp != null)
        {
            ChestInfoPopUp.Show();
        }
    }

    public void ShowChangeName()
    {
        if (ChangeName != null)
        {
            ChangeName.Show();
        }
    }

    public void ShowArenaList()
    {
        if (ArenaListPopUp != null)
        {
            ArenaListPopUp.Show();
        }
    }

    #endregion

    #region Events

    /// <summary>
    /// Handheld ons player data changed.
    /// </summary>
    /// <param name="playerData">Player data.</param>
    protected void CFPTPlayerManagerImpl_OnPlayerDataChanged(CFPTPlayerData playerData)
    {
        // Any player data change redraws all sub-controllers.
        Refresh();
    }

    /// <summary>
    /// On Chest opened.
    /// </summary>
    /// <param name="data">Open chest data.</param>
    protected void CFPTChestManagerImpl_OnChestOpened(CFPTUIOpenChestPopUpController.CFPTUIOpenChestData data)
    {
        if (OpenChest != null)
        {
            // The data is set before Show so that the pop-up opens with the new chest contents.
            OpenChest.SetNewOpenChestData(data);
            OpenChest.Show();
        }
    }

    protected void HandheldOnChestClicked(CFPTPlayerChestData playerChestData)
    {
        // A null chest click is ignored; otherwise the chest data is passed on before the info
        // pop-up opens.
        if (playerChestData != null)
        {
            ChestInfoPopUp.SetChestData(playerChestData);

            ShowChestInfo();
        }
    }

    protected void CFPTUIConfirmPopUpController_OnAccepted(string id)
    {
        // Closes MessagePopUp only when the accepted id matches the arena of the last play
        // attempt, which is the not-enough-coins notice. Accepts carrying any other id are
        // ignored.
        if (!string.IsNullOrEmpty(id) && arenaData != null && arenaData.Id.Equals(id))
        {
            MessagePopUp.Close();
        }
    }

    protected void CFPTUIConfirmPopUpController_OnConfirm(string id)
    {
        // Only the exit prompt's id quits; other confirmations pass through untouched.
        if (!string.IsNullOrEmpty(id) && id.Equals("Exit"))
        {
            Application.Quit();
        }
    }

    protected void CFPTUIConfirmPopUpController_OnRejected(string id)
    {
        if (!string.IsNullOrEmpty(id) && id.Equals("Exit"))
        {
            MessagePopUp.Close();
        }
    }

    protected void CFPTPlayerManagerImpl_OnPlayerReachNewLevel()
    {
        if (LevelUpPopUp != null)
        {
            LevelUpPopUp.Show();
        }
    }

    protected void UIPopUpController_Onclosed(UIPopUpController popUpController)
    {
        canShowQuitMessage = true;
    }

    protected void UIPopUpController_OnShowed(UIPopUpController popUpController)
    {
        canShowQuitMessage = false;
    }

    protected void CFPTTutorialManagerImpl_OnAllTutorialsCompleted()
    {
        // Re-runs the full init, so the sub-controllers refresh and Play can now take the
        // multiplayer route.
        Init(true);
    }

    #endregion
}
