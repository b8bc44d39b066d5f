/*
 * Generic AI behaviour that plays the first affordable, non-excluded, unplayed card in hand, then
 * finishes after the card's deploy time plus a random extra delay. CheckPreCondition requires
 * positive mana, a health fraction inside HealthRangeToApplyBehaviour and a card to play.
 * ExecuteActions plays the card, raises the executed event through the base and sets
 * IsWaitingForFinish. FinishDelayed later calls Finish, whose FinishActions clears that flag.
 * Subclasses override GetCardToPlay to change which card is played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CFPTAIQuickStrategyBehaviour : CFPTAIStrategyBehaviour
{
    /// <summary>
    /// Set from the moment a card is played until FinishActions runs; ExecuteActions does nothing
    /// while it is set.
    /// </summary>
    public bool IsWaitingForFinish {
        get;
        protected set;
    }

    public List<string> ExcludedCards;

    /// <summary>
    /// Extra seconds drawn at random and added to the deploy time before Finish; a negative draw
    /// counts as 0.
    /// </summary>
    public CFPTFloatRange FinishExtraTimeRange;

    public override bool CheckPreCondition()
    {
        // MaxHealth > 0 is checked before the health fraction is computed, so the division never
        // uses a zero divisor.
        return GameStateController != null &&
            GameStateController.Data != null &&
            GameStateController.Data.AIPlayerState != null && GameStateController.Data.AIPlayerState.Mana > 0 &&
            GameStateController.Data.AIPlayerState.MaxHealth > 0 && HealthRangeToApplyBehaviour != null &&
            HealthRangeToApplyBehaviour.IsWithinRange(GameStateController.Data.AIPlayerState.Health / GameStateController.Data.AIPlayerState.MaxHealth) &&
            GetCardToPlay(GameStateController.Data.HandCards, GameStateController.Data.AIPlayerState.Mana) != null;
    }

    protected override void ExecuteActions()
    {
        if (!IsWaitingForFinish)
        {
            CFPTGameCard cardToPlay = GetCardToPlay(GameStateController.Data.HandCards, GameStateController.Data.AIPlayerState.Mana);
            if (cardToPlay != null && PlayerController != null)
            {
                PlayerController.PlayCard(cardToPlay.CardId, 0f);
                base.ExecuteActions();
                IsWaitingForFinish = true;
                // The base GetCardToPlay only returns cards with LevelData set, so DeployTime can
                // be read here.
                StartCoroutine(FinishDelayed(cardToPlay.LevelData.DeployTime));
            }
            else
            {
                // With nothing playable, the behaviour finishes immediately, which releases it as
                // the controller's active behaviour.
                Finish();
            }
        }
    }

    protected override void FinishActions() {
        IsWaitingForFinish = false;
        base.FinishActions ();

    }

    /// <summary>
    /// Scans in hand order and returns the first card that has an id, is in state None, has
    /// LevelData with Cost &lt;= mana and is not in ExcludedCards. Returns null otherwise.
    /// </summary>
    protected virtual CFPTGameCard GetCardToPlay(List<CFPTGameCard> cards, float mana)
    {
        CFPTGameCard ret = null;
        if (cards != null && cards.Count > 0)
        {
            foreach (CFPTGameCard card in cards)
            {
                if (card != null &&
                    !string.IsNullOrEmpty(card.CardId) &&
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
    /// Example: a delay of 1.5 with a range of 0.5 to 1 waits between 2 and 2.5 seconds. A range of
    /// -1 to 0.5 waits 1.5 to 2, since negative draws become 0.
    /// </summary>
    protected IEnumerator FinishDelayed(float delay)
    {
        float extraTime = 0;
        if (FinishExtraTimeRange != null)
        {
            extraTime = Random.Range(FinishExtraTimeRange.Min, FinishExtraTimeRange.Max);
            if (extraTime < 0)
                extraTime = 0;
        }

        yield return new WaitForSeconds(delay + extraTime);
        Finish();
    }
}
