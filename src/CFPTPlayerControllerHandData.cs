using System.Collections.Generic;

/// <summary>
/// CFPTPlayerControllerHandData class is used to store data about the player's hand and draw pile.
/// </summary>
[System.Serializable]
public class CFPTPlayerControllerHandData
{
    /// <summary>
    /// Ids of the cards currently in hand.
    /// </summary>
    public List<string> Cards;
    public List<CFPTDrawPileCardData> DrawPile;

    /// <summary>
    /// Constructor for the CFPTPlayerControllerHandData class.
    /// </summary>
    public CFPTPlayerControllerHandData()
    {
        Cards = new List<string>();
        DrawPile = new List<CFPTDrawPileCardData>();
    }

    /// <summary>
    /// Returns a list of strings containing the Ids of all cards in the draw pile.
    /// </summary>
    /// <returns>A list of strings containing the Ids of all cards in the draw pile.</returns>
    public List<string> GetDrawPileCardsIds()
    {
        List<string> cardIds = null;
        if (DrawPile != null && DrawPile.Count > 0)
        {
            cardIds = new List<string>();
            foreach (var item in DrawPile)
            {
                if (item != null && !string.IsNullOrEmpty(item.Id))
                {
                    cardIds.Add(item.Id);
                }
            }
        }

        return cardIds;
    }

    /// <summary>
    /// Adds a card to the draw pile with a given weight.
    /// </summary>
    /// <param name="cardId">The ID of the card to be added.</param>
    public void AddDrawPileCard(string cardId)
    {
        CFPTDrawPileCardData newCard = new CFPTDrawPileCardData();
        newCard.Id = cardId;
        newCard.Weight = 0.1f;
        if (DrawPile == null)
        {
            DrawPile = new List<CFPTDrawPileCardData>();
        }

        DrawPile.Add(newCard);
    }

    /// <summary>
    /// Removes a card from the DrawPile list.
    /// </summary>
    /// <param name="cardId">The ID of the card to remove.</param>
    public void RemoveCardFromDrawPile(string cardId)
    {
        if (!string.IsNullOrEmpty(cardId))
        {
            int indexToRemove = -1;
            for (int i = 0, count = DrawPile.Count; i < count; i++)
            {
                CFPTDrawPileCardData card = DrawPile[i];
                if (card != null && !string.IsNullOrEmpty(card.Id) && card.Id.Equals(cardId))
                {
                    indexToRemove = i;
                    break;
                }
            }

            if (indexToRemove >= 0)
            {
                DrawPile.RemoveAt(indexToRemove);
            }
        }
    }

    /// <summary>
    /// Updates the weights of the cards in the draw pile.
    /// </summary>
    public void UpdateDrawPileWeights()
    {
        if (DrawPile != null && DrawPile.Count > 0)
        {
            foreach (CFPTDrawPileCardData cardData in DrawPile)
            {
                if (cardData != null)
                {
                    cardData.Weight += 0.1f;
                }
            }
        }
    }

    /// <summary>
    /// Contains data about a card in the draw pile.
    /// </summary>
    [System.Serializable]
    public class CFPTDrawPileCardData
    {
        public string Id;
        public float Weight;
    }
}
