using System;
using UnityEngine;

#region

#endregion

/// <summary>
/// Per-rarity counts of same and different cards, ordered by the rarity's enum value.
/// </summary>
[Serializable]
public class CFPTChestCardRarityConfiguration : IComparable
{
    public CFPTCardRarity CardRarity;           //Rarity type of the cards
    public CFPTChestRange SameCardsRange;       //Range of the same card for the rarity
    public CFPTChestRange DifferentCardsRange;  //Range of the different cars for the rarity

    // Use this for initialization
    public CFPTChestCardRarityConfiguration()
    {
        CardRarity = CFPTCardRarity.Common;
        SameCardsRange = new CFPTChestRange();
        DifferentCardsRange = new CFPTChestRange();
    }

    /// <summary>
    /// Explicit implementation, so CompareTo can only be called through IComparable, as List.Sort
    /// does.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
        if (obj == null) return 1;

        CFPTChestCardRarityConfiguration otherCardRarity = obj as CFPTChestCardRarityConfiguration;
        if (otherCardRarity != null)
        {
            return this.CardRarity.CompareTo(otherCardRarity.CardRarity);
        }
        else
            throw new ArgumentException("CardRarityConfiguration is null");
    }
}
