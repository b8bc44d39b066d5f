/*
 * Lists the player's owned cards that are not in the selected deck, laid out in rows built from a
 * layout prefab. LoadControllers first computes cardIds, then instantiates one card view per id.
 * Refresh shows the title only when at least one view exists.
 */
#region Imports

using System.Collections.Generic;
using UnityEngine;

#endregion // Imports

public class CFPTUIOwnedCardsController : CFPTUIInventoryCardsController
{
    #region Members

    public RectTransform TitleTransform;
    public RectTransform CardsLayoutPrefab;
    public CFPTUIInventoryCardController InventoryCardControllerPrefab;

    #endregion // Members


    #region Methods

    protected override void LoadControllers()
    {
        base.LoadControllers();

        if (PlayerData != null)
        {
            GetCardsIds();
            InstantiateCards();
        }
    }

    /// <summary>
    /// Collects the ids of owned cards whose id is non-empty, then removes each deck id from that
    /// list. List.Remove drops only the first match, so an id owned twice but in the deck once
    /// stays listed once.
    /// </summary>
    protected override void GetCardsIds()
    {
        base.GetCardsIds();

        // Deck cards
        List<string> deckCardsIds = new List<string>();
        List<string> ownedCardsIds = new List<string>();

        CFPTDeckData selectedDeck = Singleton<CFPTPlayerManagerImpl>.Instance.GetSelectedDeckData();
        if (selectedDeck != null && selectedDeck.Cards != null && selectedDeck.Cards.Count > 0)
        {
            deckCardsIds = selectedDeck.Cards;
        }

        // Owned cards come from the player manager's current player, while the base class's
        // PlayerData only gates whether LoadControllers builds the list.
        List<CFPTPlayerCardData> ownedCards = Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.OwnedCards;

        if (ownedCards != null && ownedCards.Count > 0)
        {
            foreach (CFPTPlayerCardData ownedCard in ownedCards)
            {
                if (ownedCard != null)
                {
                    if (!string.IsNullOrEmpty(ownedCard.Id))
                    {
                        ownedCardsIds.Add(ownedCard.Id);
                    }
                }
            }
        }

        if (deckCardsIds != null && deckCardsIds.Count > 0 && ownedCardsIds != null && ownedCardsIds.Count > 0)
        {
            // Select only cards that are not in player´s deck.
            foreach (string cardId in deckCardsIds)
            {
                if (ownedCardsIds.Contains(cardId))
                {
                    ownedCardsIds.Remove(cardId);
                }
            }
        }

        // Replaces whatever the base call put into cardIds.
        cardIds = ownedCardsIds;
    }

    /// <summary>
    /// Groups the views four per row. The fifth id finds index 4, opens a new row and restarts the
    /// count, so 10 ids give rows of 4, 4 and 2.
    /// </summary>
    public override void InstantiateCards()
    {
        base.InstantiateCards();

        CleanCards();

        if( cardIds != null && cardIds.Count > 0 )
        {
            int index = 0;
            Cards = new List<CFPTUIInventoryCardController>();
            RectTransform cardsLayoutTransform = null;

            foreach (string cardId in cardIds)
            {
                // Instantiate Cards Layout transform
                if( cardsLayoutTransform == null )
                {
                    // The first row is created on the first id, so an empty id list creates no
                    // layout at all.
                    cardsLayoutTransform = Instantiate( CardsLayoutPrefab, transform );
                }

                if (index < 4)
                {
                    CFPTUIInventoryCardController newCardController = Instantiate(InventoryCardControllerPrefab, cardsLayoutTransform.transform);
                    Cards.Add(newCardController);
                    index++;
                }
                else
                {
                    // Reset count
                    index = 0;

                    // New cards layout
                    cardsLayoutTransform = Instantiate(CardsLayoutPrefab, transform);

                    // New card
                    CFPTUIInventoryCardController newCardController = Instantiate(InventoryCardControllerPrefab, cardsLayoutTransform.transform);
                    Cards.Add(newCardController);
                    index++;
                }
            }

            // Runs only when views were created.
            InitializeCards();
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        if (TitleTransform != null)
        {
            // With no cards the title is hidden, so an empty section shows nothing at all.
            TitleTransform.gameObject.SetActive(Cards != null && Cards.Count > 0 );
        }
    }

    #endregion // Methods
}
