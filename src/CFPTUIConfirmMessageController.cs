/*
 * Displays the message, and an optional counter, from a CFPTUIConfirmMessageData. SetMessageData
 * only stores the data and Refresh applies it; with no data set, Refresh leaves the texts
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIConfirmMessageController : UIController
{
    public Text MessageText;
    public CFPTUIStaticCounterController CounterController;

    protected CFPTUIConfirmMessageData MessageData;

    #region UI Actions

    public override void Refresh()
    {
        base.Refresh();

        if (MessageData != null)
        {
            if (MessageText != null)
                MessageText.text = MessageData.Message;

            if (CounterController != null)
            {
                // When ShowCounter is false the counter is hidden, but its type and value are
                // still updated.
                CounterController.gameObject.SetActive(MessageData.ShowCounter);
                CounterController.SetType(MessageData.CounterType);
                CounterController.SetValue(MessageData.CounterValue);
                CounterController.Refresh();
            }
        }
    }
    #endregion

    #region Public Methods

    public void SetMessageData(CFPTUIConfirmMessageData newData)
    {
        MessageData = newData;
    }
    #endregion
}
