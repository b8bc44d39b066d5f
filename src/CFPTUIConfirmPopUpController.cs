/*
 * Generic confirm dialog. A caller sets the content with SetDialogConfig and a tag with SetId,
 * then calls Show. ShowActions runs Init, which calls Refresh; Refresh pushes the message data to
 * the message controller and shows or hides the four buttons. Each button action raises a static
 * event carrying Id, so listeners can tell which dialog answered. Confirm, Cancel and Reject also
 * close the dialog, but Accept leaves closing to its listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIConfirmPopUpController : UIPopUpController
{
    public string Id;
    public CFPTUIConfirmMessageController MessageController;
    public Button ConfirmButton;
    public Button CancelButton;
    public Button RejectButton;
    public Button AcceptButton;

    protected CFPTUIConfirmMessageData MessageData;

    protected bool ChangeMessageText;
    protected bool ShowConfirmButton;
    protected bool ShowCancelButton;
    protected bool ShowRejectButton;
    protected bool ShowAcceptButton;

    public static event Action<string> OnConfirmed;
    public static event Action<string> OnCancelled;
    public static event Action<string> OnRejected;
    public static event Action<string> OnAccepted;

    #region UI Actions

    protected override void ShowActions()
    {
        base.ShowActions();

        // Init runs on every Show, so a configuration set before Show is applied.
        Init(true);
    }
    #endregion

    #region Initialization

    protected override void LoadControllers()
    {
        base.LoadControllers();
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        if (MessageController != null)
        {
            // The data is passed even when it is null; the message controller then keeps its
            // previous text.
            MessageController.SetMessageData(MessageData);
            MessageController.Refresh();
        }

        UpdateButton(ConfirmButton, ShowConfirmButton);
        UpdateButton(CancelButton, ShowCancelButton);
        UpdateButton(RejectButton, ShowRejectButton);
        UpdateButton(AcceptButton, ShowAcceptButton);
    }
    #endregion	

    #region UI Actions

    public void SetId(string newId)
    {
        Id = newId;
    }

    /// <summary>
    /// Only stores the settings; they take effect on the next Refresh, which Show triggers.
    /// </summary>
    public void SetDialogConfig(CFPTUIConfirmMessageData messageData, 
                                bool changeMessageText, 
                                bool showConfirmButton,
                                bool showCancelButton,
                                bool showRejectButton,
                                bool showAcceptButton)
    {
        MessageData = messageData;
        ChangeMessageText = changeMessageText;
        ShowConfirmButton = showConfirmButton;
        ShowCancelButton = showCancelButton;
        ShowRejectButton = showRejectButton;
        ShowAcceptButton = showAcceptButton;
    }

    public void Confirm()
    {
        if (OnConfirmed != null)
            OnConfirmed(Id);

        Close();
    }

    public void Cancel()
    {
        if (OnCancelled != null)
            OnCancelled(Id);

        Close();
    }

    public void Reject()
    {
        if (OnRejected != null)
            OnRejected(Id);

        Close();
    }

    /// <summary>
    /// Unlike the other actions, this one does not close the dialog. A listener must call Close, as
    /// the chest info popup does after matching the Id.
    /// </summary>
    public void Accept()
    {
        if (OnAccepted != null)
            OnAccepted(Id);
    }

    /// <summary>
    /// A button that is not assigned is skipped.
    /// </summary>
    protected void UpdateButton(Button button, bool showButton)
    {
        if (button != null)
            button.gameObject.SetActive(showButton);
    }
    #endregion
}
