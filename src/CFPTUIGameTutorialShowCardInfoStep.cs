/*
 * Tutorial step that, on tap, finds the card with CardId among the deck configuration panel's
 * cards, succeeds the step, marks that card selected and opens its info view.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFPTUIGameTutorialShowCardInfoStep : CFPTGameTutorialStep
{
    public string CardId;

    public void Tap()
    {
        if (!string.IsNullOrEmpty(CardId))
        {
            // mostrar carta seleccionada
            CFPTUIDeckConfigurationController deckController = Object.FindObjectOfType<CFPTUIDeckConfigurationController>();
            if (deckController != null)
            {
                List<CFPTUIInventoryCardController> deckCards = deckController.Cards;
                if (deckCards != null && deckCards.Count > 0)
                {
                    foreach (CFPTUIInventoryCardController card in deckCards)
                    {
                        if (card != null && CardId.Equals(card.CardId))
                        {
                            Success();
                            // isSelected is set directly before ShowCardInfo, and the loop stops
                            // at the first match, so only one card's info opens.
                            card.isSelected = true;
                            card.ShowCardInfo();
                            break;
                        }
                    }
                }
            }
        }
    }
}
