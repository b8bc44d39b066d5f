/*
 * Runs a chest-opening popup through three panels (ready, opened, done) and reveals the chest's
 * items one per tap. Each show forces a re-init. That re-init resets the state, clones a chest
 * prefab into the container and takes the clone's Animator if it has one. It can also schedule an
 * automatic first tap. Every tap, whether from the user or a coroutine, goes through ChestTap.
 * ChestTap plays the chest animation, then steps through items with ShowNextChestItem and Refresh.
 * CurrentChestItemIndex is the shared cursor, and CardOpening marks a card that is still animating
 * in. Once the items are used up, the done panel shows a summary, and the next tap closes the
 * popup.
 */
#region Imports

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#endregion // Imports

public class CFPTUIOpenChestPopUpController : UIPopUpController
{
    #region Types

    /// <summary>
    /// Holds the chest id, its items and a cursor into them. The popup copies its own index into
    /// CurrentItemIndex before each read, so the cursor here only mirrors the popup's.
    /// </summary>
    public class CFPTUIOpenChestData
    {
        #region Constructors

        /// <summary>
        /// With ChestItems null, GetCurrentChestItem returns null until real data is supplied.
        /// </summary>
        public CFPTUIOpenChestData()
        {
            ChestId = string.Empty;
            ChestItems = null;
            CurrentItemIndex = 0;
        }

        public CFPTUIOpenChestData(string chestId, List<CFPTChestItem> chestItems)
        {
            ChestId = chestId;
            ChestItems = chestItems;
            CurrentItemIndex = 0;
        }

        #endregion // Constructors


        #region Methods

        /// <summary>
        /// Reads the item with a bounds check and returns null when the list is null or the index
        /// is negative or past the end. For example, index 3 of a three-item list gives null.
        /// </summary>
        public CFPTChestItem GetCurrentChestItem()
        {
            CFPTChestItem chestItem = null;

            if (ChestItems != null && CurrentItemIndex >= 0 && ChestItems.Count > CurrentItemIndex)
            {
                chestItem = ChestItems[CurrentItemIndex];
            }

            return chestItem;
        }

        #endregion // Methods


        #region Members

        public string ChestId;

        public List<CFPTChestItem> ChestItems;

        public int CurrentItemIndex;

        #endregion // Members
    }

    #endregion // Types


    #region Members

    /// <summary>
    /// The three state panels. ChangeStateTo activates one of them and hides the other two.
    /// </summary>
    public GameObject ReadyToOpenState;
    public GameObject OpenedState;
    public CFPTUIOpenChestStateController DoneState;
    public GameObject ChestContainer;
    public RawImage ChestImage;

    /// <summary>
    /// TapAnimator gets "start" when a card transitions in and "finish" when a tap cuts that reveal
    /// short.
    /// </summary>
    public Animator TapAnimator;
    public Animator ChestAnimator;
    // The inspector's ChestAnimator, which each show starts from again.
    protected Animator DefaultChestAnimator;

    public CFPTUIOpenChestCardController CardController;
    public CFPTUIStaticCounterController ChestContentCountController;

    protected const string ANIM_TRIGGER_TAP = "start";
    protected const string ANIM_TRIGGER_FINISH = "finish";

    public bool IsChestAnimationCancellable = true;
    /// <summary>
    /// Delay between the first tap and the first card. At zero or below, the first tap skips the
    /// open-animation wait and goes straight into the reveal branch of ChestTap.
    /// </summary>
    public float TimeToShowFirstCard = 3.0f;
    public bool AutoOpenChest = true;
    public float TimeToAutoOpenChest = 2.0f;
    /// <summary>
    /// How long CardOpening stays true after each item is shown. A tap inside this window finishes
    /// the card animation instead of advancing to the next item.
    /// </summary>
    public float TimeToWaitCard = 1.0f;

    protected CFPTUIOpenChestData Data;

    /// <summary>
    /// The clone made in InitControllers, owned by this popup and destroyed in CloseActions.
    /// </summary>
    protected GameObject CurrentChest;

    /// <summary>
    /// Fallback prefab paths, chosen by chest category when the chest data has no ResourcePath of
    /// its own.
    /// </summary>
    protected const string COMMON_CHEST_RESOURCES_PATH = "SpellBooks/pre_book_reward_common";
    protected const string EPIC_CHEST_RESOURCES_PATH = "SpellBooks/pre_book_reward_epic";
    protected const string LEGENDARY_CHEST_RESOURCES_PATH = "SpellBooks/pre_book_reward_legendary";

    /// <summary>
    /// Index of the next item to reveal. ShowNextChestItem refreshes first and increments
    /// afterwards, so while item 0 is on screen this already holds 1.
    /// </summary>
    protected int CurrentChestItemIndex = 0;
    protected CFPTUIChestState CurrentState;

    protected bool CardOpening = false;

    #endregion // Members


    #region Methods

    /// <summary>
    /// Init(true) forces InitControllers on every show, so each opening rebuilds the chest from the
    /// current Data. A manual tap's StopAllCoroutines cancels the auto-open coroutine before it
    /// fires.
    /// </summary>
    protected override void ShowActions()
    {
        base.ShowActions();

        Init(true);
        Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("ChestIdle", gameObject);

        if (AutoOpenChest)
        {
            StartCoroutine(AutoOpenCoroutine(TimeToAutoOpenChest));
        }
    }

    /// <summary>
    /// Finds the card and counter controllers in the hierarchy when they are not assigned. Records
    /// the inspector ChestAnimator once as the default and puts the panels in the ready layout.
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();

        if (CardController == null)
        {
            CardController = GameObjecUtils.GetComponentInHierarchy<CFPTUIOpenChestCardController>(gameObject, true, false);
        }

        if (ChestContentCountController == null)
        {
            ChestContentCountController = GameObjecUtils.GetComponentInHierarchy<CFPTUIStaticCounterController>(gameObject, false, false);
        }

        if (DefaultChestAnimator == null)
        {
            DefaultChestAnimator = ChestAnimator;
        }

        if (OpenedState != null)
        {
            OpenedState.SetActive(false);
        }

        if (DoneState != null)
        {
            DoneState.gameObject.SetActive(false);
        }

        if (ReadyToOpenState != null)
        {
            ReadyToOpenState.SetActive(true);
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        if (Data != null)
        {
            // Reset state
            CurrentState = CFPTUIChestState.ReadyToOpen;
            // A previous show may have replaced ChestAnimator with an earlier chest's animator, or
            // nulled it after the finish trigger, so it is restored before a new chest is
            // attached.
            ChestAnimator = DefaultChestAnimator;

            // Instantiate chest game object
            CurrentChest = LoadChest();
            if (ChestContainer != null && CurrentChest != null)
            {
                // LoadChest returns a prefab asset or a placeholder, so it is cloned here. The
                // clone replaces the reference and is what CloseActions later destroys.
                CurrentChest = GameObject.Instantiate(CurrentChest);
                CurrentChest.transform.SetParent(ChestContainer.transform);
                // The local position and scale are reset after reparenting so the clone sits at
                // the container's origin at unit scale.
                CurrentChest.transform.localPosition = Vector3.zero;
                CurrentChest.transform.localScale = Vector3.one;

                Animator chestAnimator = CurrentChest.GetComponent<Animator>();
                if (chestAnimator != null)
                {
                    ChestAnimator = chestAnimator;
                }

                ChestContainer.SetActive(true);
                if (ChestImage != null)
                {
                    ChestImage.gameObject.SetActive(true);
                }
            }
            else if (ChestImage != null)
            {
                ChestImage.gameObject.SetActive(false);
            }

            // Init card details

            if (CardController != null)
            {
                CardController.SetReceivedCount(0);
                CardController.SetReceivedCoins(0);
                CardController.Init(true);
            }

            if (ChestContentCountController != null)
            {
                // Before any reveal, the counter shows the total number of items in the chest.
                ChestContentCountController.SetValue(Data.ChestItems.Count.ToString());
                ChestContentCountController.Init(true);
            }
        }
        else
        {
            if (ChestContainer != null)
            {
                ChestContainer.SetActive(false);
            }

            if (ChestImage != null)
            {
                ChestImage.gameObject.SetActive(false);
            }
        }

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        if (Data != null)
        {
            // Copies the popup cursor into the data so GetCurrentChestItem returns the item at
            // that index.
            Data.CurrentItemIndex = CurrentChestItemIndex;

            CFPTChestItem currentChestItem = Data.GetCurrentChestItem();
            if (currentChestItem != null)
            {
                // Card
                if (CardController != null)
                {
                    // Only Card items carry a card id. Other types get an empty id, but their
                    // amount, coins and type are still passed through.
                    CardController.CardId = (currentChestItem.ChestItemType == CFPTChestItemType.Card ? currentChestItem.Id : string.Empty);
                    CardController.SetReceivedCount(currentChestItem.amount);
                    CardController.SetReceivedCoins(currentChestItem.coins);
                    CardController.Type = currentChestItem.ChestItemType;
                    CardController.LoadCardData();
                    CardController.Refresh();
                }

                // Count Text
                if (ChestContentCountController != null)
                {
                    // Shows the items remaining, counting the one now displayed. For example, with
                    // 5 items at index 2 it shows "3".
                    ChestContentCountController.SetValue((Data.ChestItems.Count - CurrentChestItemIndex).ToString());
                    ChestContentCountController.Refresh();
                }
            }
        }
    }

    /// <summary>
    /// Resets the state and cursor so the next show starts from the first item, and destroys the
    /// cloned chest.
    /// </summary>
    protected override void CloseActions()
    {
        CurrentState = CFPTUIChestState.ReadyToOpen;
        if (CurrentChest != null)
        {
            Destroy(CurrentChest.gameObject);
        }
        Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("ChestClose", gameObject);
        CurrentChestItemIndex = 0;
        CurrentChest = null;

        base.CloseActions();
    }

    protected IEnumerator AutoOpenCoroutine(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        ChestTap();
        yield return null;
    }

    /// <summary>
    /// Only stores the data and refreshes. The chest itself is instantiated by the next
    /// InitControllers, which ShowActions forces.
    /// </summary>
    public void SetNewOpenChestData(CFPTUIOpenChestData data)
    {
        Data = data;
        Refresh();
    }

    public void ChestTap()
    {
        ChestTap(true);
    }

    /// <summary>
    /// The interrupt flag only decides whether the interrupt sound plays, and that sound plays only
    /// while ChestAnimator is still set, which is before the first finish trigger.
    /// </summary>
    public void ChestTap(bool interrupt)
    {
        if (CurrentState != CFPTUIChestState.Done)
        {
            // First tap with a positive delay: starts the open animation, enters Opened, and
            // leaves the next step to WaitAndShowFirstCard.
            if (CurrentState == CFPTUIChestState.ReadyToOpen && TimeToShowFirstCard > 0.0f)
            {
                StopAllCoroutines();

                if (ChestAnimator != null)
                {
                    ChestAnimator.SetTrigger(ANIM_TRIGGER_TAP);
                }

                ChangeStateTo(CFPTUIChestState.Opened);
                StartCoroutine(WaitAndShowFirstCard(TimeToShowFirstCard));
                Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("ChestOpen", gameObject);
            }
            else
            {
                // Cancels any pending first-card wait or card timer, so this call alone decides
                // the next step.
                StopAllCoroutines();

                if (ChestAnimator != null)
                {
                    if (interrupt)
                    {
                        Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("ChestOpenInterrupt", gameObject);
                    }
                    ChestAnimator.SetTrigger(ANIM_TRIGGER_FINISH);
                    // Nulling the animator makes the finish trigger and the interrupt sound happen
                    // only once per opening.
                    ChestAnimator = null;
                }

                // Entering Opened resets the card and count, so a tap during a card reveal,
                // already in Opened, does not enter it again.
                if (!CardOpening || CurrentState != CFPTUIChestState.Opened)
                {
                    ChangeStateTo(CFPTUIChestState.Opened);
                }

                // A tap during a reveal only completes the card animation and clears the flag. The
                // following tap advances.
                if (CardOpening)
                {
                    CardOpening = false;

                    if (TapAnimator != null)
                    {
                        TapAnimator.SetTrigger(ANIM_TRIGGER_FINISH);
                    }
                    Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("ChestItemOpen", gameObject);
                }
                else
                {
                    // Trace with 2 items: the first reveal shows item 0 and the index becomes 1.
                    // The next tap shows item 1 and the index becomes 2. Then 2 > 2 fails and the
                    // state goes to Done. One more tap closes the popup.
                    if (Data != null && Data.ChestItems != null && Data.ChestItems.Count > CurrentChestItemIndex)
                    {
                        ShowNextChestItem();
                    }
                    else
                    {
                        ChangeStateTo(CFPTUIChestState.Done);
                    }
                }
            }
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Passes false, so the automatic first reveal plays no interrupt sound.
    /// </summary>
    protected IEnumerator WaitAndShowFirstCard(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        ChestTap(false);
        yield return null;
    }

    /// <summary>
    /// Clears the flag after TimeToWaitCard, so later taps advance instead of finishing the card
    /// animation.
    /// </summary>
    protected IEnumerator WaitForCardToShow(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        CardOpening = false;
        yield return null;
    }

    /// <summary>
    /// Resolves the prefab in this order: the chest data's ResourcePath, then the category default,
    /// then an empty placeholder object. It returns null when there is no Data or no chest data for
    /// the id.
    /// </summary>
    protected GameObject LoadChest()
    {
        GameObject loadedGameObject = null;

        if (Data != null)
        {
            CFPTChestData chestData = Singleton<CFPTChestManagerImpl>.Instance.GetChestData(Data.ChestId);
            if (chestData != null)
            {
                string chestResourcesPath = chestData.ResourcePath;
                if (string.IsNullOrEmpty(chestResourcesPath))
                {
                    switch (chestData.Category)
                    {
                        case CFPTChestCategory.Common:
                            chestResourcesPath = COMMON_CHEST_RESOURCES_PATH;
                            break;
                        case CFPTChestCategory.Epic:
                            chestResourcesPath = EPIC_CHEST_RESOURCES_PATH;
                            break;
                        case CFPTChestCategory.Legendary:
                            chestResourcesPath = LEGENDARY_CHEST_RESOURCES_PATH;
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(chestResourcesPath) )
                {
                    loadedGameObject = Resources.Load<GameObject>(chestResourcesPath);
                }
                else
                {
                    loadedGameObject = new GameObject("_ChestTest");
                    // The caller clones the placeholder; the placeholder itself goes at the end of the frame.
                    Destroy(loadedGameObject);
                }
            }
        }

        return loadedGameObject;
    }

    /// <summary>
    /// Entering Opened also reinitializes the card and blanks the counter through ShowOpenedState.
    /// </summary>
    public void ChangeStateTo(CFPTUIChestState newState)
    {
        CurrentState = newState;
        switch (newState)
        {
            case CFPTUIChestState.ReadyToOpen:
                ShowReadyToOpenState( true );
                ShowOpenedState(false);
                ShowDoneState(false);
                break;
            case CFPTUIChestState.Opened:
                ShowReadyToOpenState(false);
                ShowOpenedState(true);
                ShowDoneState(false);
                break;
            case CFPTUIChestState.Done:
                ShowReadyToOpenState(false);
                ShowOpenedState(false);
                ShowDoneState(true);
                break;
            default:
                break;
        }
    }

    public void ShowNextChestItem()
    {
        int chestItemsCount = (Data != null && Data.ChestItems != null) ? Data.ChestItems.Count : 0;
        if (CurrentChestItemIndex >= chestItemsCount)
        {
            ChangeStateTo(CFPTUIChestState.Done);
        }
        else
        {
            if (TapAnimator != null)
            {
                TapAnimator.SetTrigger(ANIM_TRIGGER_TAP);
            }
            Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("ChestItemTransition", gameObject);

            // Refresh runs before the increment, so the view shows the item at the old index.
            Refresh();
            CurrentChestItemIndex++;
        }

        // This runs in both branches, so even the move to Done sets the flag and starts a card
        // timer.
        CardOpening = true;
        StartCoroutine(WaitForCardToShow(TimeToWaitCard));
    }

    protected void ShowReadyToOpenState(bool show)
    {
        if (ReadyToOpenState != null)
        {
            ReadyToOpenState.SetActive(show);
        }
    }

    /// <summary>
    /// When shown, the card is reset and the count text cleared. The next Refresh fills them in
    /// again.
    /// </summary>
    protected void ShowOpenedState(bool show)
    {
        if (show)
        {
            if (CardController != null)
            {
                CardController.Init(true);
            }
            if (ChestContentCountController != null)
            {
                ChestContentCountController.SetValue(string.Empty);
            }
        }

        if (OpenedState != null)
        {
            OpenedState.SetActive(show);
        }
    }

    protected void ShowDoneState(bool show)
    {
        if (DoneState != null)
        {
            DoneState.gameObject.SetActive(show);
        }

        if (show)
        {
            Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("ChestDone", gameObject);
            if (DoneState != null)
            {
                // The data is handed over before Init(true) so that the summary builds its cards
                // from the same items.
                DoneState.openChestData = Data;
                DoneState.Init(true);
            }
        }
    }

    #endregion // Methods
}
