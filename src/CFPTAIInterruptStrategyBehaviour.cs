/*
 * Plays a hand card whose id is exactly "interrupt" when the id of the opponent's current played
 * card is in CardsToInterrupt. The quick behaviour's precondition still applies, and its card
 * check uses this class's GetCardToPlay, so an affordable interrupt must be in hand. Playing and
 * finishing are inherited from the quick behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTAIInterruptStrategyBehaviour : CFPTAIQuickStrategyBehaviour
{
    public List<string> CardsToInterrupt;

    public override bool CheckPreCondition()
    {
        return base.CheckPreCondition() && CanPlayInterrupt();
    }

    /// <summary>
    /// Picks the first card, in hand order, with id "interrupt", state None, cost no higher than
    /// mana and not in ExcludedCards. Returns null when there is none.
    /// </summary>
    protected override CFPTGameCard GetCardToPlay(List<CFPTGameCard> cards, float mana)
    {
        CFPTGameCard ret = null;
        if(cards != null && cards.Count > 0)
        {
            foreach (CFPTGameCard card in cards)
            {
                if (card != null &&
                    !string.IsNullOrEmpty(card.CardId) &&
                    card.CardId.Equals("interrupt") &&
                    card.State == CFPTGameCardState.None &&
                    card.LevelData != null && card.LevelData.Cost <= mana)
                {
                    if(ExcludedCards == null || !ExcludedCards.Contains(card.CardId))
                    {
                        ret = card;
                        break;
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Every link from GameStateController to the opponent's current played card must be non-null.
    /// A null or empty CardsToInterrupt always gives false.
    /// </summary>
    protected virtual bool CanPlayInterrupt()
    {
        return GameStateController != null && GameStateController.Data != null &&
            GameStateController.Data.OpponentPlayerState != null && GameStateController.Data.OpponentPlayerState.CurrentPlayedCard != null &&
            !string.IsNullOrEmpty(GameStateController.Data.OpponentPlayerState.CurrentPlayedCard.CardId) &&
            (CardsToInterrupt != null && CardsToInterrupt.Count > 0) &&
            CardsToInterrupt.Contains(GameStateController.Data.OpponentPlayerState.CurrentPlayedCard.CardId);
    }
}
