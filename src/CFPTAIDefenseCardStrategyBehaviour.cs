/*
 * Counterpart of the attack behaviour: it plays the configured card only while the opponent has,
 * in state Played, one of the dangerous cards known for them, and while PlayerController accepts
 * the card. Validation, card caching and the building of the dangerous list work as in the attack
 * behaviour. Execution is inherited from the quick behaviour, which plays whatever GetCardToPlay
 * returns, here the cached card if it is in hand, and finishes after its deploy time.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTAIDefenseCardStrategyBehaviour : CFPTAIQuickStrategyBehaviour
{
    public string CardIdToApplyBehaviour;
    public List<string> DangerousCards;
    /// <summary>
    /// Caps the number of known dangerous cards compared with the opponent's played cards; default
    /// 2.
    /// </summary>
    public int MaxDangerousCardsToCheck = 2;

    protected CFPTGameCard gameCard;

    /// <summary>
    /// A false result makes Validate destroy this behaviour. The card id must be in the deck of an
    /// initialized game state.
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
        // Base LoadData calls Reset, so a lazy reload from CanPlayCard or GetCardToPlay also
        // clears the execution flags.
        base.LoadData();
        if (PlayerController != null)
        {
            gameCard = PlayerController.GetCardById(CardIdToApplyBehaviour);
        }
    }

    public override bool CheckPreCondition()
    {
        // The && short-circuits, so CanPlayCard, and any lazy LoadData it triggers, runs only
        // after the base checks pass.
        bool result = base.CheckPreCondition() && CanPlayCard();
        if (result)
        {
            List<string> list = GetDangerousCards();
            // if opponent is playing the dangerous card
            // AI should play is card
            bool ret = OpponentIsPlayingAnyCardWithinList(list);
            // A null or empty dangerous list makes this false, so the behaviour never fires unless
            // a dangerous card is known for the opponent.
            result = ret;
        }

        return result;
    }

    /// <summary>
    /// Ignores mana; returns the cached card only when that same object is in the given hand list.
    /// </summary>
    protected override CFPTGameCard GetCardToPlay(List<CFPTGameCard> cards, float mana)
    {
        if (gameCard == null)
        {
            LoadData();
        }

        return gameCard != null && cards != null && cards.Contains(gameCard) ? gameCard : null;
    }

    /// <summary>
    /// Looks only at opponent cards in state Played and returns true on the first id found in
    /// requestedList.
    /// </summary>
    protected virtual bool OpponentIsPlayingAnyCardWithinList(List<string> requestedList)
    {
        bool ret = false;
        if (requestedList != null && requestedList.Count > 0)
        {
            List<string> opponentCards = GetOpponentCards(CFPTGameCardState.Played);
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
    /// Returns null when there is no controller, no opponent, or no card in cardState; null cards
    /// are skipped.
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
    /// Returns false without a PlayerController. A gameCard that stays null after LoadData is
    /// passed on as is.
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
    /// Keeps, in known-card order and with duplicates, every known opponent card id listed in
    /// DangerousCards, cut to MaxDangerousCardsToCheck. Returns null when nothing matches.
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

        if(ret != null && ret.Count > MaxDangerousCardsToCheck)
        {
            ret = ret.GetRange(0, MaxDangerousCardsToCheck);
        }

        return ret;
    }
}
