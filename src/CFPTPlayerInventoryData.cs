/*
 * Holds what a player owns as serializable lists, plus a single chest record for the unlock in
 * progress, where null means nothing is unlocking. Lookups scan linearly, return the first match,
 * and return null when nothing matches. Added card copies pile up as Experience on the owned card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CFPTPlayerInventoryData 
{
    public List<string> OwnedCharacters;
    public List<string> OwnedSkins;
    public List<CFPTPlayerCardData> OwnedCards;
    public List<CFPTCardCoverData> OwnedCardCovers;
    public List<CFPTDeckData> OwnedDecks;
    public CFPTPlayerChestData ChestOpening;
    public List<CFPTPlayerChestData> OwnedChests;

    /// <summary>
    /// Starting with empty lists lets callers add items and iterate without null checks.
    /// </summary>
    public CFPTPlayerInventoryData()
    {
        OwnedCharacters = new List<string>();
        OwnedSkins = new List<string>();
        OwnedCards = new List<CFPTPlayerCardData>();
        OwnedCardCovers = new List<CFPTCardCoverData>();
        OwnedDecks = new List<CFPTDeckData>();
        ChestOpening = null;
        OwnedChests = new List<CFPTPlayerChestData>();
    }

    /// <summary>
    /// Returns null for an empty id, and also skips entries with an empty Id.
    /// </summary>
    public CFPTPlayerCardData GetCard(string cardId)
    {
        CFPTPlayerCardData result = null;
        if (!string.IsNullOrEmpty(cardId) && OwnedCards != null && OwnedCards.Count > 0)
        {
            foreach (CFPTPlayerCardData card in OwnedCards)
            {
                if (card != null && !string.IsNullOrEmpty(card.Id) && card.Id.Equals(cardId))
                {
                    result = card;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// There is no up-front id check, but entries with an empty Id never match, so an empty deckId
    /// still returns null.
    /// </summary>
    public CFPTDeckData GetDeck(string deckId)
    {
        CFPTDeckData result = null;
        if (OwnedDecks != null && OwnedDecks.Count > 0)
        {
            foreach (CFPTDeckData deck in OwnedDecks)
            {
                if (deck != null && !string.IsNullOrEmpty(deck.Id) && deck.Id.Equals(deckId))
                {
                    result = deck;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Copies of an owned card accumulate as Experience; for example, 3 plus 2 gives 5. A new card
    /// starts at Level 0 with Experience equal to the amount. An empty id is ignored.
    /// </summary>
    public void AddCardToInventory(string cardId, int cardAmount)
    {
        if (!string.IsNullOrEmpty(cardId))
        {
            CFPTPlayerCardData card = GetCard(cardId);
            if (card != null)
            {
                card.Experience += cardAmount;
            }
            else
            {
                card = new CFPTPlayerCardData();
                card.Id = cardId;
                card.Experience = cardAmount;
                card.Level = 0;
                OwnedCards.Add(card);
            }
        }
    }

    public CFPTPlayerChestData GetOpeningChest()
    {
        return ChestOpening;
    }
    /// <summary>
    /// Returns the first owned chest in the given slot, or null.
    /// </summary>
    public CFPTPlayerChestData GetPlayerChestBySlot(int slotId)
    {
        CFPTPlayerChestData result = null;
        if (OwnedChests != null && OwnedChests.Count > 0)
        {
            foreach (CFPTPlayerChestData chestData in OwnedChests)
            {
                if (chestData != null && chestData.slotId == slotId)
                {
                    result = chestData;
                    break;
                }
            }
        }
        return result;
    }
}
