/*
 * Tutorial step that selects a given card on tap. CardAlreadyInDeck picks where to look: the deck
 * configuration panel's cards when true, the owned-cards panel's cards otherwise. Each card whose
 * id equals CardId gets SelectCard, with the step succeeding just before it. An empty CardId, a
 * missing panel or no matching card leaves the step unfinished.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFPTUIGameTutorialSelectCardStep : CFPTGameTutorialStep
{
    public string CardId;

    public bool CardAlreadyInDeck;

    public void Tap()
    {
        if (!string.IsNullOrEmpty(CardId))
        {
            // ya esta en el deck?
            if (CardAlreadyInDeck)
            {
                // setear la carta seleccionada
                CFPTUIDeckConfigurationController deckController = Object.FindObjectOfType<CFPTUIDeckConfigurationController>();
                if (deckController != null)
                {
                    List<CFPTUIInventoryCardController> deckCards = deckController.Cards;
                    if (deckCards != null && deckCards.Count > 0)
                    {
                        foreach (CFPTUIInventoryCardController card in deckCards)
                        {
                            // Ids are compared exactly, and the loop does not stop at the first
                            // match.
                            if (card != null && CardId.Equals(card.CardId))
                            {
                                // Success comes before SelectCard, as in the other tap-driven
                                // steps.
                                Success();
                                card.SelectCard();
                            }
                        }
                    }
                }
            }
            else
            {
                // setear la carta seleccionada
                CFPTUIOwnedCardsController ownedCardsController = Object.FindObjectOfType<CFPTUIOwnedCardsController>();
                if (ownedCardsController != null)
                {
                    List<CFPTUIInventoryCardController> ownedCards = ownedCardsController.Cards;
                    if (ownedCards != null && ownedCards.Count > 0)
                    {
                        foreach (CFPTUIInventoryCardController card in ownedCards)
                        {
                            // Same matching rule as the deck branch, applied to the owned cards.
                            if (card != null && CardId.Equals(card.CardId))
                            {
                                Success();
                                card.SelectCard();
                            }
                        }
                    }
                }
            }
        }
    }
}
