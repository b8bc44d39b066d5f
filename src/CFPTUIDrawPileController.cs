/*
 * Shows one player's draw pile through a fixed set of card views. If none are assigned,
 * LoadControllers gathers the active CFPTUIDrawPileCardController objects in the scene. When
 * OnDrawPileChanged fires for the player whose Id matches, Refresh assigns the pile's cards to the
 * views in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTUIDrawPileController : CFPTUIPlayerBaseController
{
    public List<CFPTUIDrawPileCardController> CardControllers;

    #region Initialization

    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTPlayerController.OnDrawPileChanged += CFPTPlayerController_OnDrawPileChanged;
    }

    protected override void UnBindEvents()
    {
        CFPTPlayerController.OnDrawPileChanged -= CFPTPlayerController_OnDrawPileChanged;
        base.UnBindEvents();
    }


    protected override void LoadControllers()
    {
        base.LoadControllers();

        if ((CardControllers == null) || (CardControllers.Count == 0))
        {
            CFPTUIDrawPileCardController[] FoundCardControllers = GameObject.FindObjectsOfType<CFPTUIDrawPileCardController>();
            if ((FoundCardControllers != null) && (FoundCardControllers.Length > 0))
            {
                CardControllers = new List<CFPTUIDrawPileCardController>();
                CardControllers.AddRange(FoundCardControllers);
            }
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        if ((CardControllers != null) && (CardControllers.Count > 0))
            foreach (CFPTUIDrawPileCardController controller in CardControllers)
                if (controller != null)
                    controller.Init(false);
    }

    public override void Refresh()
    {
        base.Refresh();

        List<CFPTGameCard> DrawPile = this.PlayerController.DrawPile;
        int NumberOfControllers = CardControllers.Count;
        
        // Cards are matched to views by index. For example, a pile of 6 with 4 views shows the
        // first 4 cards only, and a pile of 3 with 4 views leaves the fourth view holding its
        // previous card.
        for (int i = 0, iMax = DrawPile.Count; i < iMax; i++)
        {
            CFPTGameCard gameCard = DrawPile[i];            

            if (i < NumberOfControllers)
            {
                CardControllers[i].SetNewGameCard(gameCard);
            }
            
        }
    }
    #endregion

    #region Handlers

    protected virtual void CFPTPlayerController_OnDrawPileChanged(CFPTPlayerController playerController)
    {
        // Changes to other players' draw piles are ignored by comparing controller Ids.
        if ((playerController != null) && (this.PlayerController != null) && (playerController.Id == this.PlayerController.Id))
            Refresh();
    }
    #endregion
}
