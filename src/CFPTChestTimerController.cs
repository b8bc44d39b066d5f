/*
 * Counts down the single chest being unlocked. Once per eventsFrequency seconds of unpaused
 * frames, it compares the chest's OpeningTime plus its TimeToOpenChest with the local clock. While
 * time remains it raises OnChestTimeUpdated with the seconds left. When time is up it raises
 * OnChestTimeFinished and drops the chest. The chest manager starts the countdown through Init and
 * StarToOpenChest and listens for the finish event. A purchase of the same chest, matched by
 * RewardId, stops the countdown silently.
 */
using UnityEngine;
using System;
public class CFPTChestTimerController : MonoBehaviour 
{
    #region Events
    /// <summary>
    /// Passes the chest and the remaining whole and fractional seconds.
    /// </summary>
    public static Action<CFPTPlayerChestData, double> OnChestTimeUpdated;
    public static Action<CFPTPlayerChestData> OnChestTimeFinished;
    #endregion

    #region Protected properties
    protected CFPTPlayerChestData chestOpening;
    #endregion

    protected float frequencyCounter;
    protected bool needToCountTime;
    /// <summary>
    /// Seconds of frame time between checks.
    /// </summary>
    protected float eventsFrequency = 1f;

    #region Public methods
    public bool IsInitialized { get; protected set; }
    /// <summary>
    /// Pauses only while a current game mode is present but has not started.
    /// </summary>
    public bool IsPaused
    {
        get
        {
            return Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode && !Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted;
        }
    }

    /// <summary>
    /// A forced Init keeps a chest that is already being counted, since LoadData only fills
    /// chestOpening while it is null. InitActions then checks right away.
    /// </summary>
    public void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            LoadData();
            InitActions();
            IsInitialized = true;
        }
    }

    protected void OnEnable()
    {
        CFPTUIChestInfoController.OnChestPurchased += HandheldOnChestPurchased;
    }

    protected void OnDisable()
    {
        CFPTUIChestInfoController.OnChestPurchased -= HandheldOnChestPurchased;
    }

    protected void LoadData()
    {
        if (chestOpening == null)
        {
            chestOpening = CFPTPlayerManager.Instance.Player.Inventory.ChestOpening;
        }
    }

    protected void InitActions()
    {
        frequencyCounter = 0;
        CheckChestTime();
    }

    /// <summary>
    /// Adds deltaTime until it reaches eventsFrequency, then checks on the next frame and resets.
    /// At 60 fps with the default of 1 s, that is roughly one check per second.
    /// </summary>
    protected void Update()
    {
        if (IsInitialized && needToCountTime && !IsPaused)
        {
            if (frequencyCounter >= eventsFrequency)
            {
                frequencyCounter = 0;
                CheckChestTime();
            }
            else
            {
                frequencyCounter += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// For example, a chest opened 50 s ago with TimeToOpenChest 60 reports 10 s left and keeps
    /// counting. Clearing needToCountTime, when the chest finishes or is absent, stops Update from
    /// polling. A chest with no matching data leaves the flag unchanged.
    /// </summary>
    protected void CheckChestTime()
    {
        if (chestOpening != null)
        {
            CFPTChestData chestData = CFPTChestManager.Instance.GetChestData(chestOpening.ChestId);
            if (chestData != null && !string.IsNullOrEmpty(chestOpening.OpeningTime))
            {
                DateTime now = DateTime.Now;
                DateTime openingTime = DateTime.Parse(chestOpening.OpeningTime);
                openingTime = openingTime.AddSeconds(chestData.TimeToOpenChest);

                if (openingTime <= now)
                {
                    needToCountTime = false;
                    if (OnChestTimeFinished != null)
                    {
                        OnChestTimeFinished(chestOpening);
                    }

                    // Cleared only after the event, so the handlers still receive the chest.
                    chestOpening = null;
                }
                else
                {
                    if (OnChestTimeUpdated != null)
                    {
                        double remainingChestTime = (openingTime - now).TotalSeconds;
                        OnChestTimeUpdated(chestOpening, remainingChestTime);
                    }

                    needToCountTime = true;
                }
            }
        }
        else
        {
            needToCountTime = false;
        }
    }

    /// <summary>
    /// Replaces any chest being counted and checks at once, so listeners get the remaining time
    /// without waiting a full interval.
    /// </summary>
    public void StarToOpenChest(CFPTPlayerChestData chest)
    {
        if (chest != null)
        {
            chestOpening = chest;
            needToCountTime = true;
            CheckChestTime();
        }
    }
    #endregion

    #region Protected methods
    /// <summary>
    /// Stops counting without raising OnChestTimeFinished.
    /// </summary>
    protected void HandheldOnChestPurchased(CFPTPlayerChestData chestPurchased, CFPTChestData chestData)
    {
        if (chestPurchased != null && chestOpening != null && chestPurchased.RewardId.Equals(chestOpening.RewardId))
        {
            chestOpening = null;
            needToCountTime = false;
        }
    }
    #endregion
}
