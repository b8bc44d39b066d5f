/*
 * Rolls chest contents and credits them to the player. Chest definitions are loaded into a
 * dictionary keyed by id, and loot is rolled from each chest's card list and ranges. Every rolled
 * item then goes into the player's economy, experience or card inventory, with a save after each
 * one. The class also tracks the one chest currently unlocking, which is mirrored in the player's
 * inventory, and a list of owned chests whose timers have run out. Init fills the dictionary, the
 * opening chest and the ready list, so it has to run before any lookup. The timer controller
 * reports finished timers through a static event that this class listens to while enabled. The
 * loot helpers share the allCards and maxCardCount fields, so they only work after GetChestLoot
 * has set them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class CFPTChestManagerImpl : MonoBehaviour 
{
	#region Events
    /// <summary>
    /// Raised by NotifyOnChestOpened after ApplyChestLoot has credited a non-empty loot list. It
    /// carries the chest id and the same loot list, including any coins values set during
    /// conversion.
    /// </summary>
    public static event Action<CFPTUIOpenChestPopUpController.CFPTUIOpenChestData> OnChestOpened;
    #endregion


    #region Public properties
    /// <summary>
    /// If this is left unassigned in the scene, LoadControllers adds a timer component to this
    /// GameObject.
    /// </summary>
    public CFPTChestTimerController TimerController;

    /// <summary>
    /// Chest definitions keyed by Id. This stays null when the data manager returns no chests, and
    /// every lookup checks for that. Dictionary.Add throws if two chests share an Id.
    /// </summary>
    protected Dictionary<string, CFPTChestData> Chests;


    public bool IsInitialized { get; protected set; }
    #endregion

    #region Private & Protected properties
    protected const int MAX_CHEST_OPENING = 1;
    #endregion

    /// <summary>
    /// Card budget left for the roll in progress. GetChestLoot sets it, and every card stack that
    /// is added subtracts its amount, so it falls toward 0.
    /// </summary>
    protected int maxCardCount;
    /// <summary>
    /// Cards of the chest being rolled, which GetCardsByRarity filters.
    /// </summary>
    protected List<CFPTChestCardProbability> allCards;

    /// <summary>
    /// The same record as the inventory's ChestOpening. Both are cleared together when that chest's
    /// timer finishes or the chest is removed.
    /// </summary>
    protected CFPTPlayerChestData chestOpenning;

    /// <summary>
    /// Created lazily, so it stays null until a ready chest is found.
    /// </summary>
    protected List<CFPTPlayerChestData> chestsReadyToOpen;

    #region Public methods

    /// <summary>
    /// Repeated calls do nothing unless forceInit is set. The order matters: LoadControllers
    /// supplies TimerController before InitActions uses it, and LoadChestsData must precede
    /// SetChestsReadyToOpen because readiness looks up chest definitions. A forced call keeps the
    /// existing Chests dictionary, since LoadChestsData only fills it while it is null.
    /// </summary>
    public virtual void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            LoadControllers();
            LoadChestsData();
            SetChestsReadyToOpen();
            InitActions();
            IsInitialized = true;
        }
    }

    protected virtual void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a disabled manager does not react
        // to finished timers.
        CFPTChestTimerController.OnChestTimeFinished += HandheldOnChestTimeFinished;
    }

    protected virtual void OnDisable()
    {
        CFPTChestTimerController.OnChestTimeFinished -= HandheldOnChestTimeFinished;
    }

    protected virtual void LoadControllers()
    {
        if (TimerController == null)
        {
            TimerController = gameObject.AddComponent<CFPTChestTimerController>();
        }

        // Picks up the chest already unlocking from the player's inventory, so the timer and the
        // readiness checks can resume it.
        chestOpenning = CFPTPlayerManager.Instance.Player.Inventory.ChestOpening;
    }

    protected virtual void InitActions()
    {
        if (TimerController != null)
        {
            // The forced Init makes the timer re-read the opening chest and check its time
            // straight away.
            TimerController.Init(true);
        }
    }

    protected virtual void LoadChestsData()
    {
        if (Chests == null)
        { 
            List<CFPTChestData> chestsData = CFPTDataManager.Instance.GetChests();
            // An empty or missing list leaves Chests null rather than creating an empty
            // dictionary.
            if (chestsData != null && chestsData.Count > 0)
            {
                Chests = new Dictionary<string, CFPTChestData>();
                foreach (CFPTChestData chestData in chestsData)
                {
                    Chests.Add(chestData.Id, chestData);
                }
            }
        }
    }

    /// <summary>
    /// This is a linear scan over all definitions, and it returns an empty list, not null, when no
    /// chest belongs to the arena.
    /// </summary>
    public virtual List<CFPTChestData> GetChestsData(string arenaId)
    {
        List<CFPTChestData> chestList = new List<CFPTChestData>();
        if (Chests != null && Chests.Count > 0)
        {
            foreach (string chId in Chests.Keys)
            {
                CFPTChestData chest = Chests[chId];
                if (chest != null && chest.ArenaId.Equals(arenaId))
                {
                    chestList.Add(chest);
                }
            }
        }

        return chestList;
    }

    /// <summary>
    /// Looks up the chest of a category in the player's current arena, treating "beginer" as
    /// "Arena1". Unlike the overload that takes an arena id, it keeps scanning after a hit. When
    /// several chests match, it returns the one enumerated last.
    /// </summary>
    public virtual CFPTChestData GetChestData(CFPTChestCategory category)
    {
        CFPTChestData result = null;
        string arenaId = CFPTPlayerManager.Instance.GetPlayerArenaId();
        if ("beginer".Equals(arenaId))
        {
            arenaId = "Arena1";
        }

        if (!string.IsNullOrEmpty(arenaId) && Chests != null && Chests.Count > 0)
        {
            foreach (string chId in Chests.Keys)
            {
                CFPTChestData chest = Chests[chId];
                if (chest != null && chest.ArenaId.Equals(arenaId) && chest.Category == category)
                {
                    result = chest;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the first matching chest in enumeration order, or null for an empty arena id or when
    /// nothing matches.
    /// </summary>
    public CFPTChestData GetChestData(CFPTChestCategory category, string arenaId)
    {
        CFPTChestData result = null;
        if (!string.IsNullOrEmpty(arenaId) && !string.IsNullOrEmpty(arenaId) && Chests != null && Chests.Count > 0)
        {
            foreach (string chId in Chests.Keys)
            {
                CFPTChestData chest = Chests[chId];
                if (chest != null && chest.ArenaId.Equals(arenaId) && chest.Category == category)
                {
                    result = chest;
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns null for an empty or unknown id instead of throwing.
    /// </summary>
    public CFPTChestData GetChestData(string ChestId)
    {
        CFPTChestData result = null;
        if (!string.IsNullOrEmpty(ChestId) && Chests != null && Chests.Count > 0 && Chests.ContainsKey(ChestId))
        {
            result = Chests[ChestId];
        }

        return result;
    }

    /// <summary>
    /// Builds the full loot for one chest. A rarity configuration with a positive Min and Max rolls
    /// its own distinct cards through AddChestItemByRarity. One with Min at or below 0 and a
    /// positive Max only adds its cards to a shared pool. That pool is rolled by AddChestItems
    /// after every guaranteed rarity has used up its part of the budget. A configuration whose Max
    /// is at or below 0 adds nothing. Economy items are appended even when the card setup is
    /// missing.
    /// </summary>
    public List<CFPTChestItem> GetChestLoot(CFPTChestData chestData)
    {
        List<CFPTChestItem> chestItems = new List<CFPTChestItem>();
        if (chestData != null)
        {
            allCards = chestData.GetAllChestCards();
            // The budget is the floored value of CardsNumRange.GetRange(). For example, 10.7 gives
            // 10 cards across all stacks.
            maxCardCount = Mathf.FloorToInt(chestData.CardsNumRange.GetRange());
            List<CFPTChestCardProbability> possibleCards = new List<CFPTChestCardProbability>();
            if (allCards != null && allCards.Count > 0)
            {
                if (chestData.CardsRarityConfiguration != null && chestData.CardsRarityConfiguration.Count > 0)
                {
                    foreach (CFPTChestCardRarityConfiguration rarityConfig in chestData.CardsRarityConfiguration)
                    {
                        if (rarityConfig != null)
                        {
                            if (rarityConfig.DifferentCardsRange.Min > 0 && rarityConfig.DifferentCardsRange.Max > 0)
                            {
                                chestItems.AddRange(AddChestItemByRarity(rarityConfig));
                            }
                            else if (rarityConfig.DifferentCardsRange.Min <= 0 && rarityConfig.DifferentCardsRange.Max > 0)
                            {
                                possibleCards.AddRange(GetCardsByRarity(rarityConfig.CardRarity));
                            }
                        }
                    }

                    // The shared pool is rolled only while budget remains after the guaranteed
                    // rarities.
                    if (possibleCards != null && possibleCards.Count > 0 && maxCardCount > 0)
                    {
                        chestItems.AddRange(AddChestItems(possibleCards, chestData));
                    }
                }
                else
                {
                    Debug.LogError("Dear developer!! No Rarity Configuration added to Chest: " + chestData.Id);
                }
            }
            else
            {
                Debug.LogError("Dear developer!! No Cards added to Chest: " + chestData.Id);
            }

            // Experience and coins do not depend on the card configuration, so they are appended
            // in every branch.
            chestItems.AddRange(AddEconomyChestItems(chestData));
        }

        return chestItems;
    }

    /// <summary>
    /// Acts only on a chest that is in OwnedChests. If it is the chest being unlocked, matched by
    /// RewardId, both copies of the opening state are cleared so CanStartToOpenChest allows another
    /// one. The player data is saved once at the end.
    /// </summary>
    public void RemoveChestFromInventory(CFPTPlayerChestData playerChestData)
    {
        if (playerChestData != null && CFPTPlayerManager.Instance.Player.Inventory.OwnedChests.Contains(playerChestData))
        {
            CFPTPlayerManager.Instance.Player.Inventory.OwnedChests.Remove(playerChestData);
            if (chestOpenning != null && chestOpenning.RewardId.Equals(playerChestData.RewardId))
            {
                CFPTPlayerManager.Instance.Player.Inventory.ChestOpening = null;
                chestOpenning = null;
            }

            if (chestsReadyToOpen != null && chestsReadyToOpen.Contains(playerChestData))
            {
                chestsReadyToOpen.Remove(playerChestData);
            }

            CFPTPlayerManager.Instance.SavePlayerData();
        }
    }

    /// <summary>
    /// Null entries are skipped. The event fires only for non-empty loot, and it fires after every
    /// item has been applied and saved.
    /// </summary>
    public void ApplyChestLoot(string chestId, List<CFPTChestItem> loot)
    {
        if (loot != null && loot.Count > 0)
        {
            foreach (CFPTChestItem item in loot)
            {
                if (item != null)
                {
                    ApplyChestItem(item);
                }
            }

            NotifyOnChestOpened(new CFPTUIOpenChestPopUpController.CFPTUIOpenChestData(chestId, loot));
        }
    }

    /// <summary>
    /// Soft coins replace a card when it is Common or Rare at player level 4 or higher, or Epic or
    /// Legendary at level 2 or higher. Otherwise the card goes to the inventory. The rate per card
    /// is 5, 10, 15 or 20 coins by rarity. For example, 3 Epic cards at level 2 give 15 × 3 = 45
    /// soft coins. When the card has no data, coins stay 0 and the card is added.
    /// </summary>
    public void ApplyChestItem(CFPTChestItem item)
    {
        if(item != null)
        {
            switch(item.ChestItemType)
            {
                case CFPTChestItemType.Card:
                    int cardLevel = CFPTPlayerManager.Instance.GetPlayerCardLevel(item.Id);
                    CFPTCardData cardData = CFPTCardManager.Instance.GetCardData(item.Id);
                    int coins = 0;

                    if (cardData != null)
                    {
                        if (cardData.Rarity == CFPTCardRarity.Common && cardLevel >= 4)
                        {
                            switch (cardData.Rarity)
                            {
                                case CFPTCardRarity.Common: coins = 5 * item.amount; break;
                                case CFPTCardRarity.Rare: coins = 10 * item.amount; break;
                                case CFPTCardRarity.Epic: coins = 15 * item.amount; break;
                                case CFPTCardRarity.Legendary: coins = 20 * item.amount; break;
                            }
                        }
                        else if ((cardData.Rarity == CFPTCardRarity.Rare) && cardLevel >= 4)
                        {
                            switch (cardData.Rarity)
                            {
                                case CFPTCardRarity.Common: coins = 5 * item.amount; break;
                                case CFPTCardRarity.Rare: coins = 10 * item.amount; break;
                                case CFPTCardRarity.Epic: coins = 15 * item.amount; break;
                                case CFPTCardRarity.Legendary: coins = 20 * item.amount; break;
                            }

                        }
                        else if ((cardData.Rarity == CFPTCardRarity.Epic || cardData.Rarity == CFPTCardRarity.Legendary) && cardLevel >= 2)
                        {
                            switch (cardData.Rarity)
                            {
                                case CFPTCardRarity.Common: coins = 5 * item.amount; break;
                                case CFPTCardRarity.Rare: coins = 10 * item.amount; break;
                                case CFPTCardRarity.Epic: coins = 15 * item.amount; break;
                                case CFPTCardRarity.Legendary: coins = 20 * item.amount; break;
                            }
                        }
                    }

                    // An amount of 0 also yields 0 coins, so the item falls through to
                    // AddCardToInventory.
                    if (coins > 0)
                    {
                        // Storing the coins on the item lets the loot list later passed to
                        // OnChestOpened show the converted value.
                        item.coins = coins;
                        CFPTPlayerManager.Instance.Player.Economy.SoftCoins += item.coins;
                    }
                    else
                    {
                        CFPTPlayerManager.Instance.AddCardToInventory(item.Id, item.amount);
                    }
                    break;
                case CFPTChestItemType.Experience:
                    CFPTPlayerManager.Instance.Player.Experience += item.amount;
                    break;
                case CFPTChestItemType.HardCoin:
                    CFPTPlayerManager.Instance.Player.Economy.HardCoins += item.amount;
                    break;
                case CFPTChestItemType.Points:
                    CFPTPlayerManager.Instance.Player.Points += item.amount;
                    break;
                case CFPTChestItemType.SoftCoin:
                    CFPTPlayerManager.Instance.Player.Economy.SoftCoins += item.amount;
                    break;
            }
        }

        // Player data is saved on every call, including a call with a null item.
        CFPTPlayerManager.Instance.SavePlayerData();
    }

    /// <summary>
    /// Picks distinct cards of one rarity by weighted random choice without replacement. The number
    /// of cards is the floored DifferentCardsRange roll. The loop stops once that count, the shared
    /// budget or the pool runs out. Each pass sums the pool's weights and draws a value between 0
    /// and that total. It then walks the running sum until the draw is at or below it. For example,
    /// weights 1 and 3 give a total of 4, and a draw of 2.5 passes 1 and lands on the second card.
    /// </summary>
    public List<CFPTChestItem> AddChestItemByRarity(CFPTChestCardRarityConfiguration rarityConfiguration)
    {
        List<CFPTChestItem> chestItems = new List<CFPTChestItem>();
        int differentCardNumber = Mathf.FloorToInt(rarityConfiguration.DifferentCardsRange.GetRange());

        List<CFPTChestCardProbability> possibleCards = GetCardsByRarity(rarityConfiguration.CardRarity);

        while (differentCardNumber > 0 && maxCardCount > 0 && possibleCards != null && possibleCards.Count > 0)
        {
            // The pool is re-sorted every pass, and the order decides which card a given draw
            // falls on.
            possibleCards.Sort();

            float totalWeight = 0;
            for (int i = 0; i < possibleCards.Count; i++)
            {
                totalWeight += possibleCards[i].CardWeight;
            }

            float randomWeight = UnityEngine.Random.Range(0, totalWeight);

            float currentWeight = 0;
            CFPTChestCardProbability selectedMatch = null;
            foreach (CFPTChestCardProbability card in possibleCards)
            {
                if (card != null)
                {
                    currentWeight += card.CardWeight;
                    if (randomWeight <= currentWeight)
                    {
                        selectedMatch = card;
                        break;
                    }
                }
            }

            if (selectedMatch != null && selectedMatch.CardData != null)
            {
                // The stack size is the floored SameCardsRange roll, capped at the remaining
                // budget. For example, a roll of 6.2 with a budget of 4 gives a stack of 4, and
                // the budget drops to 0, which ends the loop.
                int cardNumber = Mathf.FloorToInt(rarityConfiguration.SameCardsRange.GetRange());
                if (cardNumber > maxCardCount)
                {
                    cardNumber = maxCardCount;
                }

                CFPTChestItem item = new CFPTChestItem();
                item.ChestItemType = CFPTChestItemType.Card;
                item.Id = selectedMatch.CardId;
                item.amount = cardNumber;
                chestItems.Add(item);

                possibleCards.Remove(selectedMatch);
                differentCardNumber--;
                maxCardCount -= cardNumber;
            }
        }

        return chestItems;
    }
    #endregion

    #region Protected methods
    /// <summary>
    /// Uses the same weighted draw as AddChestItemByRarity over the pooled cards. Here only the
    /// budget and the pool size limit how many distinct cards come out. Each stack size comes from
    /// the rarity configuration of the card that was picked.
    /// </summary>
    protected List<CFPTChestItem> AddChestItems(List<CFPTChestCardProbability> possibleCards, CFPTChestData chestData)
    {
        List<CFPTChestItem> chestItems = new List<CFPTChestItem>();
        while (maxCardCount > 0 && possibleCards != null && possibleCards.Count > 0)
        {
            possibleCards.Sort();

            float totalWeight = 0;
            for (int i = 0; i < possibleCards.Count; i++)
            {
                totalWeight += possibleCards[i].CardWeight;
            }

            float randomWeight = UnityEngine.Random.Range(0, totalWeight);

            float currentWeight = 0;
            CFPTChestCardProbability selectedMatch = null;
            foreach (CFPTChestCardProbability card in possibleCards)
            {
                if (card != null)
                {
                    currentWeight += card.CardWeight;
                    if (randomWeight <= currentWeight)
                    {
                        selectedMatch = card;
                        break;
                    }
                }
            }

            if (selectedMatch != null && selectedMatch.CardData != null)
            {
                CFPTChestCardRarityConfiguration rarityConfiguration = chestData.GetCardRarityConfiguration(selectedMatch.CardData.Rarity);
                int cardNumber = Mathf.FloorToInt(rarityConfiguration.SameCardsRange.GetRange());
                if (cardNumber > maxCardCount)
                {
                    cardNumber = maxCardCount;
                }

                CFPTChestItem item = new CFPTChestItem();
                item.ChestItemType = CFPTChestItemType.Card;
                item.Id = selectedMatch.CardId;
                item.amount = cardNumber;
                chestItems.Add(item);

                possibleCards.Remove(selectedMatch);
                maxCardCount -= cardNumber;
            }
        }

        return chestItems;
    }
    /// <summary>
    /// Expects a non-null chestData; GetChestLoot calls it only after its own null check.
    /// Experience and soft coins are added when their range's Max is positive and the floored roll
    /// is above 0. Hard coins also need a uniform draw in [0,1] at or below HardCoinsProbaility.
    /// For example, a probability of 0.25 passes a draw of 0.2 and fails a draw of 0.3.
    /// </summary>
    public List<CFPTChestItem> AddEconomyChestItems(CFPTChestData chestData)
    {
        List<CFPTChestItem> chestItems = new List<CFPTChestItem>();
        if(chestData.ExpRange.Max > 0)
        {
            int exp = Mathf.FloorToInt(chestData.ExpRange.GetRange());
            if(exp > 0)
            {
                CFPTChestItem item = new CFPTChestItem();
                item.ChestItemType = CFPTChestItemType.Experience;
                item.Id = "Experience";
                item.amount = exp;
                chestItems.Add(item);
            }
        }

        if(chestData.HardCoinsRange.Max > 0 && chestData.HardCoinsProbaility > 0)
        {
            float hardCoinProbability = UnityEngine.Random.Range(0f, 1f);

            if (hardCoinProbability <= chestData.HardCoinsProbaility)
            {
                int hardCoins = Mathf.FloorToInt(chestData.HardCoinsRange.GetRange());
                if(hardCoins > 0)
                {
                    CFPTChestItem item = new CFPTChestItem();
                    item.ChestItemType = CFPTChestItemType.HardCoin;
                    item.Id = "HardCoin";
                    item.amount = hardCoins;
                    chestItems.Add(item);
                }
            }
        }

        if (chestData.SoftCoinsRange.Max > 0)
        {
            int softCoins = Mathf.FloorToInt(chestData.SoftCoinsRange.GetRange());
            if (softCoins > 0)
            {
                CFPTChestItem item = new CFPTChestItem();
                item.ChestItemType = CFPTChestItemType.SoftCoin;
                item.Id = "SoftCoin";
                item.amount = softCoins;
                chestItems.Add(item);
            }
        }

        return chestItems;
    }

    /// <summary>
    /// Reads allCards, so GetChestLoot must have set it first. A new list is returned, so removals
    /// made by the callers leave allCards intact.
    /// </summary>
    protected List<CFPTChestCardProbability> GetCardsByRarity(CFPTCardRarity rarity)
    {
        List<CFPTChestCardProbability> cardsByRarity = new List<CFPTChestCardProbability>();
        foreach (CFPTChestCardProbability card in allCards)
        {
            if (card != null && card.CardData != null && card.CardData.Rarity == rarity)
            {
                cardsByRarity.Add(card);
            }
        }

        return cardsByRarity;
    }

    /// <summary>
    /// Stamps the local time in the round-trip "o" format that IsChestReadyToOpen, GetChestPrice
    /// and the timer parse. Clearing IsWaiting makes readiness depend on time alone. The chest
    /// becomes the opening chest in both the inventory and this field, and the data is saved before
    /// the timer starts. This method does not check CanStartToOpenChest itself.
    /// </summary>
    public void StartToOpenChest(CFPTPlayerChestData chestToOpen)
    {
        if (chestToOpen != null)
        {
            chestToOpen.OpeningTime = DateTime.Now.ToString("o");
            chestToOpen.IsWaiting = false;
            CFPTPlayerManager.Instance.Player.Inventory.ChestOpening = chestToOpen;
            chestOpenning = chestToOpen;
            CFPTPlayerManager.Instance.SavePlayerData();
            if (TimerController != null)
            {
                TimerController.StarToOpenChest(chestToOpen);
            }

            CFPTAnalyticsManager.Instance.TrackUnlockChest(chestToOpen);
        }
    }


    /// <summary>
    /// An unknown id resolves to null, and then nothing is rolled or applied.
    /// </summary>
    public void OpenChest(string chestId)
    {
        OpenChest(GetChestData(chestId));
    }

    public void OpenChest(CFPTChestData chestData)
    {
        if (chestData != null)
        {
            List<CFPTChestItem> chestItemLoot = GetChestLoot(chestData);
            if(chestItemLoot != null && chestItemLoot.Count > 0)
            {
                ApplyChestLoot(chestData.Id, chestItemLoot);
            }
        }
    }

    

    /// <summary>
    /// Loot is applied first, then the owned chest is removed, which clears the opening state and
    /// saves, and then the purchase is tracked. Removal and tracking still happen when chestData is
    /// null.
    /// </summary>
    public void OpenPlayerChest(CFPTPlayerChestData playerChestData, CFPTChestData chestData)
    {
        OpenChest(chestData);

        RemoveChestFromInventory(playerChestData);

        CFPTAnalyticsManager.Instance.TrackPurchaseChest(chestData);
    }

    /// <summary>
    /// Appends each owned chest whose timer is already done. The list stays null when no chest
    /// qualifies.
    /// </summary>
    protected void SetChestsReadyToOpen()
    {
        List<CFPTPlayerChestData> playerChests = CFPTPlayerManager.Instance.Player.Inventory.OwnedChests;
        if (playerChests != null && playerChests.Count > 0)
        {
            foreach (CFPTPlayerChestData chest in playerChests)
            {
                if (chest != null && IsChestReadyToOpen(chest))
                {
                    if (chestsReadyToOpen == null)
                        chestsReadyToOpen = new List<CFPTPlayerChestData>();
                    chestsReadyToOpen.Add(chest);
                }
            }
        }
        else
        {
            playerChests = new List<CFPTPlayerChestData>();
        }
    }

    /// <summary>
    /// Returns true when no chest is unlocking, or when the unlocking record has an empty ChestId.
    /// </summary>
    public bool CanStartToOpenChest()
    {
        return (chestOpenning == null || string.IsNullOrEmpty(chestOpenning.ChestId));
    }

    /// <summary>
    /// A chest whose TimeToOpenChest is 0 or less is ready at once. Otherwise, a waiting chest is
    /// never ready, and a started one is ready once OpeningTime plus TimeToOpenChest seconds is at
    /// or before now. For example, a chest started 100 s ago with 60 s to open is ready. An unknown
    /// chest id gives false.
    /// </summary>
    public bool IsChestReadyToOpen(CFPTPlayerChestData chest)
    {
        if(chest != null)
        {
            CFPTChestData chestData = GetChestData(chest.ChestId);

            if(chestData != null && chestData.TimeToOpenChest <= 0)
            {
                return true;
            }
            else
            {
                if(chest.IsWaiting)
                {
                    return false;
                }

                if (chestData != null && !string.IsNullOrEmpty(chest.OpeningTime))
                {
                    DateTime now = DateTime.Now;
                    DateTime openingTime = DateTime.Parse(chest.OpeningTime);
                    openingTime = openingTime.AddSeconds(chestData.TimeToOpenChest);

                    if (openingTime <= now)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The price falls linearly as time passes: PriceToOpenChest minus floor(elapsed seconds ×
    /// price per second), with elapsed measured from the stored OpeningTime. For example, a price
    /// of 60 over 3600 s is 1/60 coin per second, so after 1800 s the price is 60 − 30 = 30. An
    /// unstarted chest costs the full price, and a null chestData gives −1.
    /// </summary>
    public int GetChestPrice(CFPTChestData chestData, CFPTPlayerChestData playerChest)
    {
        if (chestData != null && playerChest != null && !string.IsNullOrEmpty(playerChest.OpeningTime))
        {
            int price = 0;

            int priceToOpen = chestData.PriceToOpenChest;
            float timeToOpen = chestData.TimeToOpenChest;
            float moneyPerSeconds = priceToOpen / timeToOpen;

            DateTime now = DateTime.Now;
            DateTime openingTime = DateTime.Parse(playerChest.OpeningTime);
            openingTime.AddSeconds(timeToOpen);

            float timeElapsed = (float)(now - openingTime).TotalSeconds;

            price = priceToOpen - Mathf.FloorToInt(timeElapsed * moneyPerSeconds);
            return price;
        }

        return chestData != null ? chestData.PriceToOpenChest : -1;
    }

    protected void NotifyOnChestOpened(CFPTUIOpenChestPopUpController.CFPTUIOpenChestData data)
    {
        // The null check avoids invoking the event when nothing is subscribed.
        if (OnChestOpened != null)
        {
            OnChestOpened(data);
        }
    }

    /// <summary>
    /// Reacts only when the finished chest matches the opening one on both ChestId and RewardId.
    /// That chest moves to the ready list, and both copies of the opening state are cleared so a
    /// new unlock can start. The change is then saved.
    /// </summary>
    protected virtual void HandheldOnChestTimeFinished(CFPTPlayerChestData chest)
    {
        if (chest != null && chest.ChestId.Equals(chestOpenning.ChestId) && chest.RewardId.Equals(chestOpenning.RewardId))
        {
            if (chestsReadyToOpen == null)
                chestsReadyToOpen = new List<CFPTPlayerChestData>();
            chestsReadyToOpen.Add(chest);

            chestOpenning = null;
            CFPTPlayerManager.Instance.Player.Inventory.ChestOpening = null;
            CFPTPlayerManager.Instance.SavePlayerData();
        }
    }
    #endregion
}
