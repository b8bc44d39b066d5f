using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player hand ui controller
/// </summary>
public class CFPTUIHandController : CFPTUIPlayerBaseController
{   
    /// <summary>
    /// Controllers of the card in the hand
    /// </summary>
    public List<CFPTUIHandCardController> CardControllers;

    /// <summary>
    /// Bind events for the component
    /// </summary>
    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTPlayerController.OnHandChanged += CFPTPlayerController_OnHandChanged;
    }

    /// <summary>
    /// Unbind events for the component
    /// </summary>
    protected override void UnBindEvents()
    {
        CFPTPlayerController.OnHandChanged -= CFPTPlayerController_OnHandChanged;
        base.UnBindEvents();
    }

    /// <summary>
    /// Load controllers
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();
        // Falls back to every hand card in the scene when none were assigned in the inspector,
        // taking them in the order FindObjectsOfType returns.
        if (CardControllers == null || CardControllers.Count == 0)
        {
            CFPTUIHandCardController[] cards = FindObjectsOfType<CFPTUIHandCardController>();
            if(cards != null && cards.Length > 0)
            {
                CardControllers = new List<CFPTUIHandCardController>();
                CardControllers.AddRange(cards);
            }
        }
    }

    /// <summary>
    /// Initialize controllers
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();
        if (CardControllers != null && CardControllers.Count > 0)
        {
            foreach (CFPTUIHandCardController c in CardControllers)
            {
                if (c != null)
                {
                    c.Init();
                }
            }
        }
    }

    /// <summary>
    /// Refresh hand cards
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        // Hand cards are mapped by index to controllers; cards beyond the controller count are not
        // shown, and controllers beyond the hand size keep their previous card.
        List<CFPTGameCard> cards = PlayerController.Hand;
        int controllersAmount = CardControllers.Count;
        int i = 0;
        for (int cardsAmount = cards.Count; i < cardsAmount; ++i)
        {
            CFPTGameCard item = cards[i];
            if (i < controllersAmount)
            {
                CardControllers[i].SetNewGameCard(item);
            }
        }
    }

    /// <summary>
    /// Called when the hand of the player changes
    /// </summary>
    /// <param name="playerController"></param>
    protected virtual void CFPTPlayerController_OnHandChanged(CFPTPlayerController playerController)
    {
        // The hand-changed event is static and fires for every player, so only changes to this
        // controller's player trigger a refresh.
        if (playerController != null
            && PlayerController != null
            && playerController.Id == PlayerController.Id)
        {
            Refresh();
        }        
    }
}
