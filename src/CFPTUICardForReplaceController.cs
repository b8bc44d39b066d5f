/*
 * Shows one card id through an inventory card controller and raises the static OnUseCardClosed
 * event with that id when CloseUseCard is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICardForReplaceController : UIController
{
    public static event System.Action<string> OnUseCardClosed;

    public string CardId;

    public CFPTUIInventoryCardController CardController;

    protected override void InitControllers()
    {
        base.InitControllers();
        if (CardController != null)
        {
            CardController.CardId = CardId;
            CardController.Init(true);
        }

    }

    public void CloseUseCard()
    {
        if (OnUseCardClosed != null) OnUseCardClosed(CardId);
    }
}
