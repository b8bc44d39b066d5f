/*
 * Shows the store pop-up with its coins, chest and character sections and turns item taps into
 * purchases. Showing it runs Init, which initialises each section. While bound, it listens to the
 * static item event; for a non-empty id it looks the item up and asks the store manager to try the
 * purchase.
 */
using UnityEngine;

public class CFPTUIStorePopUpController : UIPopUpController
{
    public CFPTUIStoreSectionController CoinsSection;
    public CFPTUIStoreSectionController ChestSection;
    public CFPTUIStoreSectionController CharacterSection;

    #region Events

    protected override void BindEvents()
    {
        // Subscribes to a static event, so this must stay paired with UnBindEvents or the handler
        // keeps receiving taps after the pop-up is unbound.
        CFPTUIStoreItemController.OnTryToPurchaseItem += HandheldOnTryToPurchaseItem;
    }

    protected override void UnBindEvents()
    {
        CFPTUIStoreItemController.OnTryToPurchaseItem -= HandheldOnTryToPurchaseItem;
    }

    #endregion

    #region Methods

    protected override void ShowActions()
    {
        base.ShowActions();

        Init();
    }
    #region Initialization

    protected override void InitControllers()
    {
        base.InitControllers();

        if (CoinsSection != null)
        {
            CoinsSection.Init();
        }

        if (ChestSection != null)
        {
            ChestSection.Init();
        }

        if (CharacterSection != null)
        {
            CharacterSection.Init();
        }
    }
    #endregion

    #region Purchases

    public void PurchaseItem(string itemId)
    {
        CFPTStoreItemData itemData = Singleton<CFPTStoreManagerImpl>.Instance.GetStoreItemData(itemId);

        if (itemData != null)
        {
            Singleton<CFPTStoreManagerImpl>.Instance.TryPurchaseItem(itemData);
        }
        else
        {
            // An id the store manager does not know only logs an error; no purchase is attempted.
            Debug.LogError("StoreItemData with ID " + itemId + " is NULL");
        }
    }
    #endregion

    #region Handheld Events

    protected void HandheldOnTryToPurchaseItem(string itemId)
    {
        if (!string.IsNullOrEmpty(itemId))
        {
            PurchaseItem(itemId);
        }
    }
    #endregion
    #endregion
}
