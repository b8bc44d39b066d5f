using System;
using UnityEngine;

#region

#endregion

/// <summary>
/// Serialized store entry. Amount applies only to soft-coin packs.
/// </summary>
[Serializable]
public class CFPTStoreItemData : DBData
{
    public String Name;
    public CFPTStoreItemType StoreItemType;     //Item type.
    public CFPTChestCategory ChestCategory;     //Chest cateogry for Chest type item.
    public bool PurchasedByHardCoins;           //Purchased by hard coins.
    public int Cost;                            //Cost.
    public int Amount;                          //Amount of currency.

    // Use this for initialization
    public CFPTStoreItemData()
    {
        Name = String.Empty;
        StoreItemType = CFPTStoreItemType.None;
        ChestCategory = CFPTChestCategory.None;
        PurchasedByHardCoins = false;
        Cost = 0;
        Amount = 0;
    }
}
