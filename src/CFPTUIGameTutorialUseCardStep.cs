/*
 * Tutorial step whose Tap looks through the owned-cards panel for cards whose id equals CardId,
 * succeeding the step and using each match. An empty CardId, a missing panel or no matching card
 * leaves the step unfinished.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFPTUIGameTutorialUseCardStep : CFPTGameTutorialStep
{
    public string CardId;

    public void Tap()
    {
        if (!string.IsNullOrEmpty(CardId))
        {
            CFPTUIOwnedCardsController ownedCardsController = Object.FindObjectOfType<CFPTUIOwnedCardsController>();
            if (ownedCardsController != null)
            {
                List<CFPTUIInventoryCardController> ownedCards = ownedCardsController.Cards;
                if (ownedCards != null && ownedCards.Count > 0)
                {
                    foreach (CFPTUIInventoryCardController card in ownedCards)
                    {
                        if (card != null && CardId.Equals(card.CardId))
                        {
                            Success();
                            card.UseCard();
                        }
                    }
                }
            }
        }
    }
}
