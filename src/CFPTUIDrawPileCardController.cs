/*
 * Card view used in the draw pile. It keeps the base card behaviour but overrides the played,
 * discarded, destroyed and deployed handlers with empty bodies, so these views ignore those
 * game-card events.
 */
using UnityEngine;

public class CFPTUIDrawPileCardController : CFPTUICardController
{
    #region Initialization

    protected override void LoadControllers()
    {
        base.LoadControllers();
    }

    protected override void InitControllers()
    {
        base.InitControllers();
    }
    #endregion

    #region Draw Pile

    protected override void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard)
    {
    }

    protected override void CFPTGameCard_OnGameCardDiscarded(CFPTGameCard gameCard)
    {
    }

    protected override void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption)
    {
    }

    protected override void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard)
    {
    }
    #endregion
}
