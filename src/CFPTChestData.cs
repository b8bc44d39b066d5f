using System;
using System.Collections.Generic;
using UnityEngine;

#region

#endregion

/// <summary>
/// Serialized chest definition giving the time to open, the price and the ranges used to roll loot.
/// </summary>
[Serializable]
public class CFPTChestData : DBDataThumbnail
{
    public string ChestName;
    public CFPTChestCategory Category;                                  //Category of the Chest (common, epic, etc.)
    public string ArenaId;                                              //Arena Id where the chest is belong 
    public float TimeToOpenChest;                                       //Time to open the Chest
    public string TimeString;                                           //Time to open in string format
    public Int32 PriceToOpenChest;                                      //Price of the chest in hard coins
    public CFPTChestRange ExpRange;                                     //Experience rande that the chest can give to player
    public CFPTChestRange SoftCoinsRange;                               //SoftCoins rande that the chest can give to player
    public float HardCoinsProbaility;                                   //Probability to get HardCoins
    public CFPTChestRange HardCoinsRange;                               //HardCoins range that the chest can give to player
    public CFPTChestRange CardsNumRange;                                //Cards number that the player can get from chest
    public List<CFPTChestCardRarityConfiguration> CardsRarityConfiguration; //Rarity configurations of different cards
    public List<CFPTChestCardProbability> CardsProbability;             //Probability of getting a card of a certain rarity

    public CFPTChestData() : base()
    {
        Category = CFPTChestCategory.None;
        ArenaId = String.Empty;
        TimeToOpenChest = 0.0f;
        TimeString = String.Empty;
        PriceToOpenChest = 0;

        ExpRange = new CFPTChestRange();
        SoftCoinsRange = new CFPTChestRange();
        HardCoinsProbaility = 0.0f;
        HardCoinsRange = new CFPTChestRange();
        CardsNumRange = new CFPTChestRange();
        CardsRarityConfiguration = new List<CFPTChestCardRarityConfiguration>();
        CardsProbability = new List<CFPTChestCardProbability>();
    }

    /// <summary>
    /// Returns the first entry for the given rarity, or null when there is none.
    /// </summary>
    public CFPTChestCardRarityConfiguration GetCardRarityConfiguration(CFPTCardRarity rarity)
    {
        CFPTChestCardRarityConfiguration rarityConfiguration = null;
        if (CardsRarityConfiguration != null && CardsRarityConfiguration.Count > 0)
        {
            foreach (CFPTChestCardRarityConfiguration cardRarityConfiguration in CardsRarityConfiguration)
            {
                if (cardRarityConfiguration != null && cardRarityConfiguration.CardRarity == rarity)
                {
                    rarityConfiguration = cardRarityConfiguration;
                    break;
                }
            }
        }

        return rarityConfiguration;
    }

    /// <summary>
    /// Sorts the stored list in place by ascending weight. It skips entries with an empty id or a
    /// weight of zero or less, and entries whose card lookup returns no data.
    /// </summary>
    public List<CFPTChestCardProbability> GetAllChestCards()
    {
        List<CFPTChestCardProbability> cards = new List<CFPTChestCardProbability>();
        if (CardsProbability != null && CardsProbability.Count > 0)
        {
            CardsProbability.Sort();
            foreach (CFPTChestCardProbability cardProbability in CardsProbability)
            {
                if (cardProbability != null && String.IsNullOrEmpty(cardProbability.CardId) == false && cardProbability.CardWeight > 0f)
                {
                    // Init looks the card up again on every call, which replaces the placeholder
                    // set in the constructor.
                    cardProbability.Init();
                    if (cardProbability.CardData != null)
                    {
                        cards.Add(cardProbability);
                    }
                }
            }
        }

        return cards;
    }
}
