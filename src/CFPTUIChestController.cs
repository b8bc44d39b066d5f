/*
 * Shows one chest slot: whether a chest is present, its thumbnail, and one of five state panels
 * chosen from the player's data. SetPlayerChest stores the player chest and looks up its chest
 * data. Refresh then derives ChestState in CheckChestState, and SetChestStateController activates
 * only the matching panel and passes it the chest and its data. OpenChest acts on the state from
 * the last Refresh: earlier states raise OnChestClicked, while Unlocked rolls the loot, applies
 * it, removes the chest and records analytics. A finished chest timer refreshes the slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// C F P T U I chest controller.
/// </summary>
public class CFPTUIChestController : UIController
{
    /// <summary>
    /// Hours then minutes; for example, 2 and 15 format as "2H 15M".
    /// </summary>
    protected const string TIMER_FORMAT = "{0}H {1}M";

    #region Event Handlers
    /// <summary>
    /// Raises the on chest opened event.
    /// </summary>
    public static event Action<CFPTUIOpenChestPopUpController.CFPTUIOpenChestData> OnChestOpened;

    /// <summary>
    /// Raises the on chest clicked event.
    /// </summary>
    public static event Action<CFPTPlayerChestData> OnChestClicked;
    #endregion

    #region Properties
    public CFPTUIChestStateController EmptyStateController;
    public CFPTUIChestStateController LockedStateController;
    public CFPTUIChestStateController OpeningStateController;
    public CFPTUIChestStateController UnlockedStateController;
    public CFPTUIChestStateController ReadyToOpenStateController;
    public Image ChestImage;
    public GameObject AvailableChest;
    public GameObject UnavailableChest;
    public Text ArenaNameText;
    /// <summary>
    /// Although public, this field is overwritten by CheckChestState on every Refresh.
    /// </summary>
    public CFPTChestState ChestState;
    public Text TotalTimeText;

    /// <summary>
    /// The player chest.
    /// </summary>
    protected CFPTPlayerChestData PlayerChest;

    /// <summary>
    /// The chest data.
    /// </summary>
    protected CFPTChestData ChestData;

    /// <summary>
    /// The index of the chest slot.
    /// </summary>
    public int ChestSlot = -1;
    #endregion

    #region MonoBehaviour
    #endregion

    #region UIController
    /// <summary>
    /// Binds the events.
    /// </summary>
    protected override void BindEvents()
    {
        base.BindEvents();
        // The handler does not check which chest finished, so every bound slot refreshes whenever
        // any chest timer ends.
        CFPTChestTimerController.OnChestTimeFinished += HandheldOnChestTimeFinished;
    }


    /// <summary>
    /// Uns the bind events.
    /// </summary>
    protected override void UnBindEvents()
    {
        base.UnBindEvents();
        CFPTChestTimerController.OnChestTimeFinished -= HandheldOnChestTimeFinished;
    }
    /// <summary>
    /// Inits the subcontrollers.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();

        // This repeats the lookup done in SetPlayerChest. With no player chest, ChestData keeps
        // whatever value it already had.
        if (this.PlayerChest != null)
        {
            ChestData = Singleton<CFPTChestManagerImpl>.Instance.GetChestData(PlayerChest.ChestId);
        }

        Refresh();
    }

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        // CheckChestState must run first, because SetChestStateController switches on the state it
        // sets.
        CheckChestState();
        SetChestStateController();

        if (UnavailableChest != null)
        {
            // Only one of the two roots is active, chosen solely by whether chest data was found.
            UnavailableChest.SetActive(ChestData == null);
        }

        if (AvailableChest != null)
        {
            AvailableChest.SetActive(ChestData != null);
        }

        if (this.ChestData != null && this.ChestImage != null)
        {
            // The sprite is loaded from Resources on every Refresh. If it is missing, the image
            // keeps its previous sprite.
            Sprite thumbnail = Resources.Load<Sprite>(ChestData.ThumbnailPath);
            if (thumbnail != null)
            {
                ChestImage.gameObject.SetActive(true);
                ChestImage.overrideSprite = thumbnail;
            }
        }
    }
    #endregion

    #region Public
    /// <summary>
    /// Sets the player chest.
    /// </summary>
    /// <param name="playerChest">Player chest.</param>
    public void SetPlayerChest(CFPTPlayerChestData playerChest)
    {
        // This method does not refresh, so callers need Refresh or Init afterwards for the display
        // to follow the new chest.
        this.PlayerChest = playerChest;
        if (PlayerChest != null)
        {
            ChestData = Singleton<CFPTChestManagerImpl>.Instance.GetChestData(PlayerChest.ChestId);
        }
        else
        {
            ChestData = null;
        }
    }

    /// <summary>
    /// Checks the state of the chest.
    /// </summary>
    protected void CheckChestState()
    {
        if (PlayerChest != null && ChestData != null)
        {
            if (ChestImage != null)
            {
                ChestImage.gameObject.SetActive(true);
            }

            // Locked is the default, meaning another chest is opening. If no chest is opening the
            // result is ReadyToStartOpen, and if this chest is the one opening it is Opening.
            ChestState = CFPTChestState.Locked;
            CFPTPlayerChestData openingChest = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerOpeningChest();
            // The opening chest is matched to this slot by RewardId, not by ChestId.
            if (openingChest != null && openingChest.RewardId.Equals(PlayerChest.RewardId))
            {
                ChestState = CFPTChestState.Opening;
            }
            else if(openingChest == null || string.IsNullOrEmpty(openingChest.ChestId))
            {
                // An opening record whose ChestId is empty counts the same as no chest opening.
                ChestState = CFPTChestState.ReadyToStartOpen;
            }

            // The ready check runs last and overrides every earlier result, so a chest whose time
            // is done is Unlocked even while it is the opening one.
            if (Singleton<CFPTChestManagerImpl>.Instance.IsChestReadyToOpen(PlayerChest))
            {
                ChestState = CFPTChestState.Unlocked;
            }
        }
        else
        {
            // Empty covers both a missing player chest and a chest id with no chest data.
            ChestState = CFPTChestState.Empty;
            if (ChestImage != null)
            {
                ChestImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the chest.
    /// </summary>
    public void OpenChest()
    {
        if (PlayerChest != null && ChestData != null)
        {
            switch (this.ChestState)
            {
                case CFPTChestState.Empty:
                    break;
                case CFPTChestState.Locked:
                case CFPTChestState.Opening:
                case CFPTChestState.ReadyToStartOpen:
                    // These three states only report the click; any further action is up to
                    // OnChestClicked subscribers.
                    if (OnChestClicked != null)
                    {
                        OnChestClicked(this.PlayerChest);
                    }
                    break;
                case CFPTChestState.Unlocked:
                    // When the loot is null or empty, nothing is applied and the chest stays in
                    // the inventory.
                    List<CFPTChestItem> rewards = Singleton<CFPTChestManagerImpl>.Instance.GetChestLoot(ChestData);
                    if (rewards != null && rewards.Count > 0)
                    {
                        Singleton<CFPTChestManagerImpl>.Instance.ApplyChestLoot(ChestData.Id, rewards);
                        // The loot is applied before the chest is removed from the inventory.
                        Singleton<CFPTChestManagerImpl>.Instance.RemoveChestFromInventory(PlayerChest);
                        Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackOpenChest(ChestData);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Deactivates all states.
    /// </summary>
    protected void DeactivateAllStates()
    {
        if (this.EmptyStateController != null)
        {
            this.EmptyStateController.gameObject.SetActive(false);
        }

        if (this.LockedStateController != null)
        {
            this.LockedStateController.gameObject.SetActive(false);
        }

        if (this.OpeningStateController != null)
        {
            this.OpeningStateController.gameObject.SetActive(false);
        }

        if (this.UnlockedStateController != null)
        {
            this.UnlockedStateController.gameObject.SetActive(false);
        }

        if (ReadyToOpenStateController != null)
        {
            ReadyToOpenStateController.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the state of the chest.
    /// </summary>
    protected void SetChestStateController()
    {
        // All panels are hidden first so that only the panel for the current state remains; a
        // state without an assigned panel leaves none showing.
        DeactivateAllStates();
        switch (this.ChestState)
        {
            case CFPTChestState.Empty:
                if (this.EmptyStateController != null)
                {
                    this.EmptyStateController.gameObject.SetActive(true);
                    // SetData comes before Init(true) so the panel initialises with this chest;
                    // here the chest and its data may be null.
                    this.EmptyStateController.SetData(PlayerChest, ChestData);
                    this.EmptyStateController.Init(true);
                }
                break;
            case CFPTChestState.Locked:
                if (this.LockedStateController != null)
                {
                    this.LockedStateController.gameObject.SetActive(true);
                    this.LockedStateController.SetData(PlayerChest, ChestData);
                    this.LockedStateController.Init(true);
                }
                break;
            case CFPTChestState.Opening:
                if (this.OpeningStateController != null)
                {
                    this.OpeningStateController.gameObject.SetActive(true);
                    this.OpeningStateController.SetData(PlayerChest, ChestData);
                    this.OpeningStateController.Init(true);
                }
                break;
            case CFPTChestState.ReadyToStartOpen:
                if (this.ReadyToOpenStateController != null)
                {
                    this.ReadyToOpenStateController.gameObject.SetActive(true);
                    this.ReadyToOpenStateController.SetData(PlayerChest, ChestData);
                    this.ReadyToOpenStateController.Init(true);
                }
                break;
            case CFPTChestState.Unlocked:
                if (this.UnlockedStateController != null)
                {
                    this.UnlockedStateController.gameObject.SetActive(true);
                    this.UnlockedStateController.SetData(PlayerChest, ChestData);
                    this.UnlockedStateController.Init(true);
                }
                break;
        }
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Handhelds the on chest time finished.
    /// </summary>
    /// <param name="chest">Chest.</param>
    protected void HandheldOnChestTimeFinished(CFPTPlayerChestData chest)
    {
        // The finished chest is not compared with PlayerChest, so this slot recomputes its state
        // on every timer end.
        Refresh();
    }
    #endregion
}
