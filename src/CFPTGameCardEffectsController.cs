/*
 * Preloads one visual effect for each non-creature card a player owns, parents the effects under a
 * child container object, and announces completion through a static event. Init stores the player
 * and preloads once; a forced Init preloads again and replaces the container's children. Cards
 * come from the player controller and are filtered by IsValidCard, which subclasses can override.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class CFPTGameCardEffectsController : MonoBehaviour
{
    protected const string EFFECT_CONTAINER_NAME = "_GameCardEffects";

    /// <summary>
    /// Raised after every preload, even when no cards or effects were found.
    /// </summary>
    public static  event Action<CFPTGameCardEffectsController> OnEffectsPreloaded;

    public GameObject  EffectsContainer;

    //
    // Properties
    //
    public CFPTPlayerController  PlayerController  { get; protected set; }
    public bool         IsInitialized   { get; protected set; }

    //
    // Methods
    //
    public virtual void Init(CFPTPlayerController playerController, bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            IsInitialized = true;

            // A null player keeps the one stored earlier. Without any player, GetGameCards returns
            // null and nothing is preloaded.
            if (playerController != null)
                PlayerController = playerController;

            PreloadEffects();
        }
    }

    public void PreloadEffects()
    {
        if (EffectsContainer == null)
        {
            // The container is created on first use as a child of this object.
            EffectsContainer = new GameObject(EFFECT_CONTAINER_NAME);
            EffectsContainer.transform.parent = transform;
        }
        else
        {
            // A forced Init preloads again, so the effects of the earlier preload go first.
            foreach (Transform effect in EffectsContainer.transform)
                Destroy(effect.gameObject);
        }

        List<CFPTGameCard> cards = GetGameCards();
        if (cards != null && cards.Count > 0)
        {
            foreach (CFPTGameCard card in cards)
            {
                if (card != null)
                {
                    CFPTGameCardEffect effect = Singleton<CFPTCardManagerImpl>.Instance.CreateCardEffect(card.CardId);
                    // Cards for which the card manager returns no effect are skipped.
                    if (effect != null)
                    {
                        // The card and parent are wired before Init runs, so the effect already
                        // knows its card during Init.
                        SetupEffect(effect, card);
                        effect.Init(true);
                        effect.gameObject.SetActive(true);
                    }
                }
            }
        }

        // Callback
        if (OnEffectsPreloaded != null)
            OnEffectsPreloaded(this);
    }

    protected virtual void SetupEffect(CFPTGameCardEffect effect, CFPTGameCard gameCard)
    {
        if (effect != null)
        {
            effect.GameCard = gameCard;
            effect.transform.SetParent(EffectsContainer.transform);
        }
    }

    protected List<CFPTGameCard> GetGameCards()
    {
        List<CFPTGameCard> gameCards = null;
        // Returns null when there is no player or the player has no cards. Otherwise the list may
        // still be empty once the filter has run.
        if (PlayerController != null)
        {
            List<CFPTGameCard> allCards = PlayerController.GetAllCards();
            if (allCards != null && allCards.Count > 0)
            {
                gameCards = new List<CFPTGameCard>();
                foreach (CFPTGameCard card in allCards)
                {
                    if (IsValidCard(card))
                        gameCards.Add(card);
                }
            }
        }
        return gameCards;
    }

    protected virtual bool IsValidCard(CFPTGameCard card)
    {
        // Excludes null cards, cards without CardData, and creature cards.
        return card != null && card.CardData != null &&
               card.CardData.Category != CFPTCardCategory.Creature;
    }
}
