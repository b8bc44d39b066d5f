using UnityEngine;

/// <summary>
/// C F P T U I character selection pop up controller.
/// </summary>
public class CFPTUICharacterSelectionPopUpController : UIPopUpController
{
    #region Public Properties
    public CFPTUICharacterPortraitListController PortraitListController;
    public CFPTUICharacterSelectionInfoController CharacterSelectionInfoController;
    #endregion

    #region UIPopUpController
    /// <summary>
    /// Binds the events.
    /// </summary>
    protected override void BindEvents()
    {
        base.BindEvents();
        // Purchases are handled here so the portrait list and info panel both update after a
        // character is bought.
        CFPTStoreManagerImpl.OnItemPurchased += CFPTStoreManagerImpl_OnItemPurchased;
    }


    /// <summary>
    /// Uns the bind events.
    /// </summary>
    protected override void UnBindEvents()
    {
        CFPTStoreManagerImpl.OnItemPurchased -= CFPTStoreManagerImpl_OnItemPurchased;
        base.UnBindEvents();
    }

    /// <summary>
    /// Shows the actions.
    /// </summary>
    protected override void ShowActions()
    {
        base.ShowActions();
        // Every showing forces a full init so the pop-up reflects the current owned and equipped
        // characters.
        Init(true);
    }

    /// <summary>
    /// Inits the subcontrollers.
    /// </summary>
    protected override void InitControllers()
    {
        if (PortraitListController != null)
        {
            PortraitListController.Init(true);
        }

        if (CharacterSelectionInfoController != null)
        {
            CharacterSelectionInfoController.Init(true);
        }
    }

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        if (PortraitListController != null)
        {
            PortraitListController.Refresh();
        }

        if (CharacterSelectionInfoController != null)
        {
            CharacterSelectionInfoController.Refresh();
        }
    }

    #endregion

    #region Event Handlers
    /// <summary>
    /// CFPT store manager impl on item purchased.
    /// </summary>
    /// <param name="itemData">Item data.</param>
    protected void CFPTStoreManagerImpl_OnItemPurchased(CFPTStoreItemData itemData)
    {
        if (itemData != null)
        {
            // Only character purchases refresh this screen; other store items are ignored.
            if (itemData.StoreItemType == CFPTStoreItemType.Charater)
            {
                Refresh();
            }
        }
    }
    #endregion
}
