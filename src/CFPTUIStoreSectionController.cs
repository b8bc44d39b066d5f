/*
 * Keeps one store section's items in step with what the player owns. On init, and again after each
 * purchase the store manager reports, FillSection hides items already bought and initialises the
 * rest. It hides the whole section once every listed item is bought.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTUIStoreSectionController : UIController
{
    #region Variables

    public CFPTStoreItemType SectionType;
    public List<CFPTUIStoreItemController> Items;
    #endregion

    #region Methods

    protected override void BindEvents()
    {
        base.BindEvents();

        // The purchase event is static, so every bound section refills after any purchase, not
        // only the section holding the item.
        CFPTStoreManagerImpl.OnItemPurchased += CFPTStoreManagerImpl_OnItemPurchased;
    }

    protected override void UnBindEvents()
    {
        base.UnBindEvents();

        CFPTStoreManagerImpl.OnItemPurchased -= CFPTStoreManagerImpl_OnItemPurchased;
    }

    protected override void LoadControllers()
    {
        base.LoadControllers();
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        FillSection();
    }

    protected void FillSection()
    {
        if (Items != null && Items.Count > 0)
        {
            int purchasedItems = 0;

            foreach (CFPTUIStoreItemController storeItemController in Items)
            {
                if (storeItemController != null)
                {
                    CFPTStoreItemData itemData = Singleton<CFPTStoreManagerImpl>.Instance.GetStoreItemData(storeItemController.ItemId);

                    // Null entries and items the store manager doesn't know are skipped without
                    // being counted, so they keep the section from hiding; e.g. three entries with
                    // two bought and one null leave the count at 2 of 3.
                    if (itemData != null)
                    {
                        if (Singleton<CFPTStoreManagerImpl>.Instance.IsItemAlreadyPurchased(itemData))
                        {
                            storeItemController.gameObject.SetActive(false);
                            purchasedItems++;
                            continue;
                        }
                        else
                        {
                            storeItemController.Init();
                        }
                    }
                }
            }

            if (purchasedItems == Items.Count)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    #region Events

    /// <summary>
    /// Called when a item is purchased
    /// </summary>
    protected void CFPTStoreManagerImpl_OnItemPurchased(CFPTStoreItemData itemData)
    {
        FillSection();
    }
    #endregion
    #endregion
}
