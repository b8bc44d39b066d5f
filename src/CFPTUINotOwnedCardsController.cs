/*
 * Lists the cards the player does not own, placing the instantiated card controllers in rows of up
 * to four under new layout prefabs. The title shows only when at least one card exists. Loading
 * builds the list and the rows only when PlayerData is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTUINotOwnedCardsController : CFPTUIInventoryCardsController
{
    public RectTransform TitleTransform;
    public RectTransform CardsLayoutPrefab;
    public CFPTUIInventoryCardController InventoryCardControllerPrefab;

    /// <summary>
    /// Loads the controllers.
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();

        if (PlayerData != null)
        {
            GetCardsIds();

            InstantiateCards();
        }
    }

    protected override void GetCardsIds()
    {
        base.GetCardsIds();

        // Replaces whatever the base put into cardIds; the result is null when the player owns
        // every card.
        cardIds = GetAllNotOwnedCards();
    }

    public override void InstantiateCards()
    {
        base.InstantiateCards();

        // Old cards are cleared before rebuilding, so repeated calls do not stack extra rows.
        CleanCards();

        if (cardIds != null && cardIds.Count > 0)
        {
            int cardsPerLayoutCount = 0;

            Cards = new List<CFPTUIInventoryCardController>();

            RectTransform currentLayout = null;

            foreach (string cardId in cardIds)
            {
                if (currentLayout == null)
                {
                    currentLayout = Instantiate(CardsLayoutPrefab, this.transform);
                }

                // Each layout holds four cards. The fifth card starts a new layout and resets the
                // count, so 9 ids give rows of 4, 4 and 1.
                if (cardsPerLayoutCount < 4)
                {
                    CFPTUIInventoryCardController cardController = Instantiate(InventoryCardControllerPrefab, currentLayout.transform);

                    Cards.Add(cardController);

                    cardsPerLayoutCount++;
                }
                else
                {
                    cardsPerLayoutCount = 0;

                    currentLayout = Instantiate(CardsLayoutPrefab, this.transform);

                    CFPTUIInventoryCardController cardController = Instantiate(InventoryCardControllerPrefab, currentLayout.transform);

                    Cards.Add(cardController);

                    cardsPerLayoutCount++;
                }
            }

            // Setup of the new controllers is left to InitializeCards, which is called once after
            // all of them are created.
            InitializeCards();
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        if (TitleTransform != null)
        {
            TitleTransform.gameObject.SetActive(Cards != null && Cards.Count > 0);
        }
    }

    protected List<string> GetAllNotOwnedCards()
    {
        // Stays null, not an empty list, when the manager returns no data. Entries with null data
        // or an empty Id are skipped.
        List<string> notOwnedCards = null;

        List<CFPTCardData> notOwnedCardsData = Singleton<CFPTCardManagerImpl>.Instance.GetNotOwnedCards();

        if (notOwnedCardsData != null && notOwnedCardsData.Count > 0)
        {
            notOwnedCards = new List<string>();

            foreach (CFPTCardData notOwnedCardData in notOwnedCardsData)
            {
                if (notOwnedCardData != null && !string.IsNullOrEmpty(notOwnedCardData.Id))
                {
                    notOwnedCards.Add(notOwnedCardData.Id);
                }
            }
        }

        return notOwnedCards;
    }
}
