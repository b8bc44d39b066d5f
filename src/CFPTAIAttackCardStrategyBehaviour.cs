/*
 * Plays one configured card for the AI, but only while none of the dangerous cards known for the
 * opponent shows up among the opponent's cards in state None. Validation requires the card id to
 * be in the deck, and LoadData resolves and caches the matching card from PlayerController.
 * CheckPreCondition adds the opponent check on top of the quick behaviour's mana, health and hand
 * checks. ExecuteActions plays the card at once when PlayerController accepts it; otherwise a
 * coroutine polls once a second, re-running CheckPreCondition each time, until it can play or
 * gives up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CFPTAIAttackCardStrategyBehaviour : CFPTAIQuickStrategyBehaviour
{
    public string CardIdToApplyBehaviour;
    public List<string> DangerousCards;
    /// <summary>
    /// GetDangerousCards cuts its matches down to this many. With the default 2 and three matches,
    /// only the first two are checked against the opponent.
    /// </summary>
    public int MaxDangerousCardsToCheck = 2;

    /// <summary>
    /// Cached from PlayerController by LoadData and reloaded lazily by GetCardToPlay and
    /// CanPlayCard whenever it is null.
    /// </summary>
    protected CFPTGameCard gameCard;

    /// <summary>
    /// Validate destroys the behaviour when this returns false. The card id must be non-empty and
    /// listed in the deck cards of an initialized game state.
    /// </summary>
    protected override bool IsValidBehaviour()
    {
        bool result = !string.IsNullOrEmpty(CardIdToApplyBehaviour) &&
            GameStateController != null && GameStateController.IsInitialized && GameStateController.Data.DeckCards != null &&
            GameStateController.Data.DeckCards.Count > 0 && GameStateController.Data.DeckCards.Contains(CardIdToApplyBehaviour);
        return result;
    }

    protected override void LoadData()
    {
        // The base LoadData calls Reset, so every lazy reload from GetCardToPlay or CanPlayCard
        // also clears IsExecuting and IsFinished.
        base.LoadData();
        // Without a PlayerController, gameCard keeps its previous value, which may be null.
        if (PlayerController != null)
        {
            gameCard = PlayerController.GetCardById(CardIdToApplyBehaviour);
        }
    }

    public override bool CheckPreCondition()
    {
        bool result = base.CheckPreCondition();
        if (result)
        {
            // A null result here means no known dangerous card. OpponentCouldHaveAnyCardWithinList
            // then returns false, so the precondition holds.
            List<string> list = GetDangerousCards();
            // if opponent could have any card dangerous within the list
            // AI should NOT play is card
            bool ret = OpponentCouldHaveAnyCardWithinList(list);
            result = !ret;
        }

        return result;
    }

    protected override void ExecuteActions()
    {
        // The mana argument is ignored by this override; the cached card comes back only if it is
        // still in HandCards.
        CFPTGameCard cardToPlay = GetCardToPlay(GameStateController.Data.HandCards, GameStateController.Data.AIPlayerState.Mana);
        if (cardToPlay != null && PlayerController != null)
        {
            if (CanPlayCard())
            {
                PlayCard(cardToPlay);
            }
            else
            {
                // The card was found in hand but PlayerController refused it, so the coroutine
                // keeps retrying once a second.
                StartCoroutine(WaitForEnoughMana(cardToPlay));
            }
        }
        else
        {
            // Finish only has an effect while IsExecuting is set, which Execute sets before
            // calling this method.
            Finish();
        }
    }

    protected override CFPTGameCard GetCardToPlay(List<CFPTGameCard> cards, float mana)
    {
        if (gameCard == null)
        {
            LoadData();
        }

        // List.Contains uses Equals, so the cached card object itself must be present in the hand
        // list.
        return gameCard != null && cards != null && cards.Contains(gameCard) ? gameCard : null;
    }

    /// <summary>
    /// Plays the card through PlayerController and schedules Finish after the card's deploy time
    /// plus the random extra time from FinishDelayed.
    /// </summary>
    protected virtual void PlayCard(CFPTGameCard gameCard)
    {
        if (gameCard != null && PlayerController != null)
        {
            PlayerController.PlayCard(gameCard.CardId, 0f);
            base.ExecuteActions();
            StartCoroutine(FinishDelayed(gameCard.LevelData.DeployTime));
        }
    }

    /// <summary>
    /// Returns true at the first opponent card id that appears in requestedList. A null or empty
    /// request, or an opponent with no cards in state None, gives false.
    /// </summary>
    protected virtual bool OpponentCouldHaveAnyCardWithinList(List<string> requestedList)
    {
        bool ret = false;
        if (requestedList != null && requestedList.Count > 0)
        {
            List<string> opponentCards = GetOpponentCards(CFPTGameCardState.None);
            if (opponentCards != null && opponentCards.Count > 0)
            {
                foreach (string opponentCard in opponentCards)
                {
                    if (!string.IsNullOrEmpty(opponentCard) && requestedList.Contains(opponentCard))
                    {
                        ret = true;
                        break;
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns null when there is no PlayerController, no opponent, or no cards in the requested
    /// state. Null cards are skipped, but empty ids can still be added, and callers filter them
    /// out.
    /// </summary>
    protected List<string> GetOpponentCards(CFPTGameCardState cardState)
    {
        List<string> ret = null;

        if (PlayerController != null)
        {
            CFPTPlayerController opponentPlayer = PlayerController.GetOpponentPlayer();
            if(opponentPlayer != null) {
                List<CFPTGameCard> cardsByState = opponentPlayer.GetCardsByState(cardState);

                if (cardsByState != null && cardsByState.Count > 0) {
                    ret = new List<string> ();
                    foreach (CFPTGameCard card in cardsByState)
                    {
                        if(card != null)
                        {
                            ret.Add(card.CardId);
                        }
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns false without a PlayerController. If LoadData cannot resolve the card, a null
    /// gameCard is passed to PlayerController.CanPlayCard unchanged.
    /// </summary>
    protected bool CanPlayCard() {
        bool ret = false;

        if (gameCard == null) {
            LoadData ();
        }

        if(PlayerController != null)
        {
            ret = PlayerController.CanPlayCard(gameCard, false);
        }

        return ret;
    }

    /// <summary>
    /// Intersects KnownOpponentCards with DangerousCards, keeping the known-card order and any
    /// duplicates, and returns null if nothing matches. Example: known [a,b,c,a] with dangerous
    /// [a,c] gives [a,c,a], which the cap of 2 turns into [a,c].
    /// </summary>
    protected List<string> GetDangerousCards()
    {
        List<string> ret = null;
        if (DangerousCards != null && DangerousCards.Count > 0)
        {
            List<CFPTGameCard> knownOpponentCards = GameStateController.Data.KnownOpponentCards;
            if (knownOpponentCards != null && knownOpponentCards.Count > 0)
            {
                foreach (CFPTGameCard card in knownOpponentCards)
                {
                    if (card != null && !string.IsNullOrEmpty(card.CardId) && DangerousCards.Contains(card.CardId))
                    {
                        if (ret == null)
                        {
                            ret = new List<string>();
                        }

                        ret.Add(card.CardId);
                    }
                }
            }
        }

        // A cap of 0 yields an empty list, which makes the opponent check false, so the card may
        // be played.
        if(ret != null && ret.Count > MaxDangerousCardsToCheck)
        {
            ret = ret.GetRange(0, MaxDangerousCardsToCheck);
        }

        return ret;
    }

    /// <summary>
    /// Waits one second before the first check. Each pass re-runs CheckPreCondition, so the wait is
    /// abandoned and Finish is called as soon as the card leaves the hand, mana drops to 0 or a
    /// dangerous card turns up.
    /// </summary>
    protected IEnumerator WaitForEnoughMana(CFPTGameCard card)
    {
        yield return new WaitForSeconds (1f);
        bool wait = true;
        while (wait) {

            if (!CheckPreCondition() || PlayerController == null || card == null) {
                wait = false;
                Finish ();
                yield break;
            }

            if (!PlayerController.CanPlayCard (card, false)) {
                Debug.Log ("[" + GetType ().Name + "] Waiting for enough mana");
                // Retries every second with no upper limit while the preconditions keep holding.
                yield return new WaitForSeconds (1f);
            }
            else {
                wait = false;
                PlayCard (card);
                yield break;
            }
                
        }
        yield return null;
    }
}
