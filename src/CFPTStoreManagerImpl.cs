/*
 * Runs the in-game store. On init it loads every store item from the data manager into a
 * dictionary keyed by id. TryPurchaseItem remembers the item and shows a confirm, already-owned or
 * not-enough-currency dialog tagged with the item id. The pop-up's events act only when their id
 * matches that item, and only a confirm leads to PurchaseItem. PurchaseItem deducts the cost,
 * applies the effect, saves the player and raises OnItemPurchased, while card upgrades skip the
 * dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region

#endregion

public class CFPTStoreManagerImpl : Manager
{
    public static event Action<CFPTStoreItemData> OnItemPurchased;
    protected Dictionary<string, CFPTStoreItemData> AllStoreItems;
    /// <summary>
    /// Holds the item awaiting confirmation; only one waits at a time, and a new TryPurchaseItem
    /// call replaces it.
    /// </summary>
    protected CFPTStoreItemData itemToPurchase;
    /// <summary>
    /// Shows every purchase dialog; only the not-enough-currency branch checks it for null.
    /// </summary>
    public CFPTUIConfirmPopUpController ConfirmPopUpController;

    #region BindEvents

    /// <summary>
    /// Every purchase dialog reports back through these three events.
    /// </summary>
    protected override void BindEvents()
    {
        CFPTUIConfirmPopUpController.OnRejected += HandheldOnPurchaseRejected;
        CFPTUIConfirmPopUpController.OnAccepted += HandheldOnMessageAccepted;
        CFPTUIConfirmPopUpController.OnConfirmed += HandheldOnPurchaseConfirmed;
    }

    protected override void UnBindEvents()
    {
        CFPTUIConfirmPopUpController.OnRejected -= HandheldOnPurchaseRejected;
        CFPTUIConfirmPopUpController.OnAccepted -= HandheldOnMessageAccepted;
        CFPTUIConfirmPopUpController.OnConfirmed -= HandheldOnPurchaseConfirmed;
    }

    /// <summary>
    /// LoadData runs on every init, forced or not.
    /// </summary>
    protected override void InitActions(bool forceInit)
    {
        //LOAD ALL DATA
        LoadData();
    }

    #endregion

    #region Data Loading

    protected virtual void LoadData()
    {
        // Rebuilds the dictionary on each load, dropping items loaded before; null entries are
        // skipped.
        AllStoreItems = new Dictionary<string, CFPTStoreItemData>();

        //GET ALL STORE DATABASES
        List<CFPTStoreItemData> storeItems = Singleton<CFPTDataManagerImpl>.Instance.GetStoreItems();
        if (storeItems != null && storeItems.Count > 0)
        {
            foreach (CFPTStoreItemData itemData in storeItems)
            {
                if (itemData != null)
                {
                    // Add throws on a duplicate id.
                    AllStoreItems.Add(itemData.Id, itemData);
                }
            }
        }
    }

    /// <summary>
    /// Returns null when the store is not loaded or the id is unknown.
    /// </summary>
    public CFPTStoreItemData GetStoreItemData(string id)
    {
        CFPTStoreItemData itemData = null;
        if (AllStoreItems != null && AllStoreItems.Count > 0 && AllStoreItems.ContainsKey(id))
        {
            itemData = AllStoreItems[id];
        }

        return itemData;
    }

    public List<CFPTStoreItemData> GetStoreItemListByType(CFPTStoreItemType type)
    {
        List<CFPTStoreItemData> storeItemsList = new List<CFPTStoreItemData>();
        if (AllStoreItems != null && AllStoreItems.Count > 0)
        {
            // Results follow the dictionary's enumeration order, not the data manager's list
            // order.
            foreach (String key in AllStoreItems.Keys)
            {
                CFPTStoreItemData storeData = AllStoreItems[key];
                if (storeData != null && storeData.StoreItemType == type)
                {
                    storeItemsList.Add(storeData);
                }
            }
        }

        return storeItemsList;
    }

    #endregion

    #region PurchaseItem

    public void TryPurchaseItem(CFPTStoreItemData itemData)
    {
        if (itemData != null)
        {
            // Stored before any dialog is shown, so the pop-up handlers can match the returned id
            // against it.
            itemToPurchase = itemData;
            CFPTUIConfirmMessageData messageData = new CFPTUIConfirmMessageData();

            //Check if user owns the itemData
            if (!IsItemAlreadyPurchased(itemData))
            {
                //Check if user can purchase de ItemData
                if (CanPurchaseStoreItem(itemData))
                {
                    // Card upgrades clear the pending item and buy at once, so no dialog or pop-up
                    // handler is involved.
                    if (itemToPurchase.StoreItemType != CFPTStoreItemType.CardUpgrade)
                    {
                        //SHARED MESSAGE
                        messageData.Message = "Are you sure you want to purchase " + itemData.Name;
                        // Hard-coin items show the gem counter and all others show the coin
                        // counter.
                        messageData.CounterType = itemData.PurchasedByHardCoins
                            ? CFPTUICounterType.Gems
                            : CFPTUICounterType.Coins;
                        messageData.CounterValue = itemData.Cost.ToString();
                        messageData.ShowCounter = true;
                        ConfirmPopUpController.SetDialogConfig(messageData, true, true, false, true, false);
                        ConfirmPopUpController.SetId(itemData.Id);
                        ConfirmPopUpController.Show();
                    }
                    else
                    {
                        //CardUpgrades doesn't ask confirmation to the player.
                        itemToPurchase = null;
                        PurchaseItem(itemData);
                    }
                }
                else
                {
                    if (ConfirmPopUpController != null)
                    {
                        string currencyName = itemData.PurchasedByHardCoins ? "gems" : "coins";
                        //NOT ENOUGH COINS TO PURCHASE THE ITEM
                        messageData.Message = "You can't purchase " + itemData.Name + ". You don't have enough " + currencyName;
                        messageData.ShowCounter = false;
                        ConfirmPopUpController.SetDialogConfig(messageData, true, false, false, false, true);
                        ConfirmPopUpController.SetId(itemData.Id);
                        ConfirmPopUpController.Show();
                    }
                }
            }
            else
            {
                //ALREADY OWN IT
                messageData.Message = "Character " + itemData.Name + " already Owned";
                messageData.ShowCounter = false;
                ConfirmPopUpController.SetDialogConfig(messageData, true, false, false, false, true);
                ConfirmPopUpController.SetId(itemData.Id);
                ConfirmPopUpController.Show();
            }
        }
    }

    /// <summary>
    /// Does not check funds again; callers rely on CanPurchaseStoreItem, as TryPurchaseItem does.
    /// For example, a cost of 50 with 120 soft coins leaves 70.
    /// </summary>
    public void PurchaseItem(CFPTStoreItemData itemData)
    {
        if (itemData != null)
        {
            if (itemData.PurchasedByHardCoins)
            {
                Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.HardCoins -= itemData.Cost;
            }
            else
            {
                Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins -= itemData.Cost;
            }

            ApplyItemBought(itemData);
            NotifyItemPurchased(itemData);
        }
    }

    /// <summary>
    /// Applies the effect for the item's type and then saves the player, which also persists the
    /// cost PurchaseItem deducted. Types without a case change nothing but are still saved.
    /// </summary>
    protected void ApplyItemBought(CFPTStoreItemData itemData)
    {
        if (itemData != null)
        {
            switch (itemData.StoreItemType)
            {
                case CFPTStoreItemType.Charater:
                    // Tracks the change from the currently equipped character to the bought one
                    // before adding it to the owned list and equipping it.
                    Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackCharacterChanged(
                        Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup.Character,
                        itemData.Id);
                    Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.OwnedCharacters.Add(itemData.Id);
                    Singleton<CFPTPlayerManagerImpl>.Instance.Player.Setup.Character = itemData.Id;
                    break;
                case CFPTStoreItemType.Chest:
                    // Chest items roll loot from the chest data for their category and apply it at
                    // once; missing chest data or empty loot adds nothing.
                    CFPTChestData chestData =
                        Singleton<CFPTChestManagerImpl>.Instance.GetChestData(itemData.ChestCategory);
                    if (chestData != null)
                    {
                        List<CFPTChestItem> loot = Singleton<CFPTChestManagerImpl>.Instance.GetChestLoot(chestData);
                        if (loot != null && loot.Count > 0)
                        {
                            Singleton<CFPTChestManagerImpl>.Instance.ApplyChestLoot(chestData.Id, loot);
                        }
                    }
                    break;
                case CFPTStoreItemType.SoftCoins:
                    Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins += itemData.Amount;
                    break;
                case CFPTStoreItemType.CardUpgrade:
                    // For upgrades built by BuyCardUpgrade, the item id is the card id.
                    Singleton<CFPTPlayerManagerImpl>.Instance.UpgradeCard(itemData.Id);
                    break;
            }

            Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();
        }
    }

    /// <summary>
    /// Equality passes: a cost of 100 against exactly 100 of the chosen currency returns true; null
    /// returns false.
    /// </summary>
    public bool CanPurchaseStoreItem(CFPTStoreItemData itemData)
    {
        if (itemData != null)
        {
            //Check If player can purchase it
            if (itemData.PurchasedByHardCoins && itemData.Cost <= Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.HardCoins)
            {
                return true;
            }
            else if (!itemData.PurchasedByHardCoins && itemData.Cost <= Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Chest prices are compared only against hard coins.
    /// </summary>
    public bool CanPurchaseChest(CFPTChestData chestData)
    {
        if (chestData != null && chestData.PriceToOpenChest <= Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.HardCoins)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only characters count as owned, and every other type returns false; itemData must not be
    /// null.
    /// </summary>
    public bool IsItemAlreadyPurchased(CFPTStoreItemData itemData)
    {
        if (itemData.StoreItemType == CFPTStoreItemType.Charater &&
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.OwnedCharacters.Contains(itemData.Id))
        {
            return true;
        }

        return false;
    }

    #region CARD UPGRADES 

    /// <summary>
    /// Looks up the price by the card's rarity and the given level; returns null when the card id
    /// is unknown.
    /// </summary>
    public CFPTCardUpgradePriceData GetCardUpgradePriceData(string cardId, int level)
    {
        CFPTCardUpgradePriceData priceData = null;
        CFPTCardData cardData = Singleton<CFPTCardManagerImpl>.Instance.GetCardData(cardId);
        if (cardData != null)
        {
            priceData = Singleton<CFPTDataManagerImpl>.Instance.GetCardUpgradePrice(cardData.Rarity, level);
        }

        return priceData;
    }

    public CFPTCardUpgradePriceData GetCurrentCardLevelUpgradePriceData(string cardId)
    {
        int playerCardLevel = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerCardLevel(cardId);
        // Prices the upgrade from the player's current level of this card.
        return GetCardUpgradePriceData(cardId, playerCardLevel);
    }

    /// <summary>
    /// Wraps the upgrade in a temporary soft-coin store item whose id is the card id.
    /// TryPurchaseItem therefore still checks funds but buys without confirmation.
    /// </summary>
    public void BuyCardUpgrade(string cardId, CFPTCardUpgradePriceData priceData)
    {
        if (!string.IsNullOrEmpty(cardId) && priceData != null)
        {
            CFPTStoreItemData storeItemData = new CFPTStoreItemData();
            storeItemData.Cost = priceData.SoftCoins;
            storeItemData.StoreItemType = CFPTStoreItemType.CardUpgrade;
            storeItemData.Id = cardId;
            storeItemData.PurchasedByHardCoins = false;

            TryPurchaseItem(storeItemData);
        }
    }

    #endregion
    #endregion

    #region NOTIFICATIONS

    protected void NotifyItemPurchased(CFPTStoreItemData itemData)
    {
        if (OnItemPurchased != null)
        {
            OnItemPurchased(itemData);
        }
    }

    #endregion

    #region HANDHELD

    /// <summary>
    /// Reject and accept both just close the dialog and drop the pending item when the id matches;
    /// neither buys anything.
    /// </summary>
    protected void HandheldOnPurchaseRejected(string id)
    {
        if (itemToPurchase != null && id.Equals(itemToPurchase.Id))
        {
            ConfirmPopUpController.Close();
            itemToPurchase = null;
        }
    }

    protected void HandheldOnMessageAccepted(string id)
    {
        if (itemToPurchase != null && id.Equals(itemToPurchase.Id))
        {
            ConfirmPopUpController.Close();
            itemToPurchase = null;
        }
    }

    /// <summary>
    /// Buys the pending item only when the confirmed id matches it, then clears it.
    /// </summary>
    protected void HandheldOnPurchaseConfirmed(string id)
    {
        if (itemToPurchase != null && id.Equals(itemToPurchase.Id))
        {
            ConfirmPopUpController.Close();
            PurchaseItem(itemToPurchase);
            itemToPurchase = null;
        }
    }
    #endregion
}
