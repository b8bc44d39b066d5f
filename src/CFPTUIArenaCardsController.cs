/*
 * Shows the cards an arena unlocks as a row of images. SetArenaData stores the arena, and Refresh,
 * also run on init, hides every image and then fills them in order with each unlocked card's
 * sprite. SetArenaData does not refresh by itself, so callers need Refresh afterwards to show a
 * new arena.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CFPTUIArenaCardsController : UIController
{
    public List<Image> CardsImages;

    protected CFPTArenaData ArenaData;

    protected override void InitControllers()
    {
        base.InitControllers();
        
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        // Hiding first keeps images from a previous arena with more cards from staying visible.
        DeactivateAllCards();

        if (ArenaData != null && ArenaData.UnlockedCards != null && ArenaData.UnlockedCards.Count > 0 && CardsImages != null && CardsImages.Count > 0)
        {
            int i = 0;

            foreach (string cardId in ArenaData.UnlockedCards)
            {
                if (!string.IsNullOrEmpty(cardId))
                {
                    // Sprite index 0 is requested for every card.
                    Sprite cardSprite = Singleton<CFPTCardManagerImpl>.Instance.GetCardSprite(cardId, 0);
                    // The image index advances only when a sprite is placed, so empty ids or ids
                    // without a sprite leave no gap, and ids beyond the image count are dropped.
                    // Example: ids [a, "", b] with three images fill images 0 and 1, leaving image
                    // 2 hidden.
                    if (cardSprite != null && i < CardsImages.Count && CardsImages[i] != null)
                    {
                        CardsImages[i].gameObject.SetActive(true);
                        CardsImages[i].overrideSprite = cardSprite;
                        i++;
                    }
                }
            }
        }
    }

    public void SetArenaData(CFPTArenaData arena)
    {
        ArenaData = arena;
    }

    protected void DeactivateAllCards()
    {
        if (CardsImages != null && CardsImages.Count > 0)
        {
            for (int i = 0; i < CardsImages.Count; i++)
            {
                if (CardsImages[i] != null)
                {
                    CardsImages[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
