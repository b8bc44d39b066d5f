/*
 * Popup around a chest info panel. SetChestData stores the player chest, and each Show runs Init,
 * which passes that chest to the panel. It reacts to the panel's static events: a failed purchase
 * opens a confirm dialog with the not-enough-money message, a purchase closes the popup and asks
 * the chest manager to open the chest, and a started timed opening closes the popup. An accept
 * from the confirm dialog closes that dialog only when its id matches the chest that failed to be
 * bought.
 */
using UnityEngine;

public class CFPTUIChestInfoPopUp : UIPopUpController
{
    /// <summary>
    /// When this field is cleared in the inspector, the same text is used as the fallback in
    /// HandheldOnchestCantBePurchased.
    /// </summary>
    public string NotEnoughMoneyMessage = "You can't open this chest. You don't have enough gems";

    public CFPTUIConfirmPopUpController ConfirmPopUpController;
    public CFPTUIChestInfoController ChestInfoController;

    /// <summary>
    /// Only replaced through SetChestData, which ignores null, so the previously set chest stays.
    /// </summary>
    protected CFPTPlayerChestData playerChestData;
    protected string chestId;

    #region Initialization

    protected override void BindEvents()
    {
        // The events are static. Each handler bound here is removed in UnBindEvents so the popup
        // stops reacting to panels once it is unbound.
        CFPTUIChestInfoController.OnChestCantBePurchased += HandheldOnchestCantBePurchased;
        CFPTUIChestInfoController.OnChestPurchased += HandheldOnChestPurchased;
        CFPTUIChestInfoController.OnChestStartToOpen += Close;
        CFPTUIConfirmPopUpController.OnAccepted += HandheldOnMessageAccepted;
    }

    protected override void UnBindEvents()
    {
        CFPTUIChestInfoController.OnChestCantBePurchased -= HandheldOnchestCantBePurchased;
        CFPTUIConfirmPopUpController.OnAccepted -= HandheldOnMessageAccepted;
        CFPTUIChestInfoController.OnChestStartToOpen -= Close;
        CFPTUIChestInfoController.OnChestPurchased -= HandheldOnChestPurchased;
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        // The panel only receives data once a chest has been set; before that, Init leaves it
        // untouched.
        if ((ChestInfoController != null) && (playerChestData != null))
        {
            ChestInfoController.playerChestData = playerChestData;
            ChestInfoController.Init(true);
        }
    }
    #endregion

    #region UI Actions

    protected override void ShowActions()
    {
        base.ShowActions();

        Init(true);
    }
    #endregion

    #region Public Methods

    public void SetChestData(CFPTPlayerChestData selectedChestData)
    {
        if (selectedChestData != null)
            playerChestData = selectedChestData;
    }
    #endregion

    #region Event Handlers

    protected void HandheldOnchestCantBePurchased(CFPTChestData chestData)
    {
        if (ConfirmPopUpController != null)
        {
            // The chest id is remembered so that HandheldOnMessageAccepted closes only the dialog
            // raised for this chest.
            chestId = chestData.Id;
            CFPTUIConfirmMessageData ConfirmData = new CFPTUIConfirmMessageData();
            ConfirmData.Message = (!string.IsNullOrEmpty(NotEnoughMoneyMessage)) ? NotEnoughMoneyMessage : "You can't open this chest. You don't have enough gems";
            ConfirmData.ShowCounter = false;

            // Arguments in order: change the message text; hide the confirm, cancel and reject
            // buttons; show the accept button. The player can only acknowledge the message.
            ConfirmPopUpController.SetDialogConfig(ConfirmData, true, false, false, false, true);
            ConfirmPopUpController.SetId(chestData.Id);
            ConfirmPopUpController.Show();
        }
    }

    protected void HandheldOnMessageAccepted(string id)
    {
        // An accept raised with any other id leaves this dialog open.
        if (chestId.Equals(id) && (ConfirmPopUpController != null))
            ConfirmPopUpController.Close();
    }

    protected void HandheldOnChestPurchased(CFPTPlayerChestData playerChestData, CFPTChestData chestData)
    {
        // The popup is closed first, and then the chest manager opens the bought chest.
        Close();

        Singleton<CFPTChestManagerImpl>.Instance.OpenPlayerChest(playerChestData, chestData);
    }
    #endregion
}
