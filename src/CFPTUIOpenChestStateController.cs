/*
 * Summary panel for the done state. On init it fills a fixed list of card views from
 * openChestData's items, in order, and hides the views left over. The popup assigns openChestData
 * before calling Init(true) on this panel.
 */
#region Imports

using System.Collections.Generic;
using UnityEngine;

#endregion // Imports

public class CFPTUIOpenChestStateController : UIController
{
    #region Members

    public List<CFPTUIOpenChestCardController> Cards;
    public CFPTUIOpenChestPopUpController.CFPTUIOpenChestData openChestData;

    #endregion // Members


    #region Methods

    protected override void InitControllers()
    {
        base.InitControllers();
        InitCards();
        Refresh();
    }

    /// <summary>
    /// Does nothing when there are no items or no card views, and leaves the views as they were.
    /// Each non-null item takes the next view. A null item consumes no view, so the filled views
    /// stay contiguous from the start.
    /// </summary>
    protected void InitCards()
    {
        if (openChestData != null && openChestData.ChestItems != null && openChestData.ChestItems.Count > 0 && Cards != null && Cards.Count > 0)
        {
            // Hiding everything first keeps views from an earlier, longer chest from staying
            // visible.
            HideAllCards();

            int cardIndex = 0;
            foreach (CFPTChestItem chestItem in openChestData.ChestItems)
            {
                if (chestItem != null && Cards[cardIndex] != null)
                {
                    Cards[cardIndex].gameObject.SetActive(true);
                    Cards[cardIndex].CardId = (chestItem.ChestItemType == CFPTChestItemType.Card ? chestItem.Id : string.Empty);
                    Cards[cardIndex].Type = chestItem.ChestItemType;
                    Cards[cardIndex].SetReceivedCount(chestItem.amount);
                    Cards[cardIndex].SetReceivedCoins(chestItem.coins);
                    Cards[cardIndex].Init(true);

                    cardIndex++;
                }
            }
        }
    }

    protected void HideAllCards()
    {
        if (Cards != null && Cards.Count > 0)
        {
            for (int cardIndex = 0; cardIndex < Cards.Count; cardIndex++)
            {
                if (Cards[cardIndex] != null)
                {
                    Cards[cardIndex].gameObject.SetActive(false);
                }
            }
        }
    }

    #endregion // Methods
}
