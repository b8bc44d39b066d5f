/*
 * Listens to the static card events and, when a card owned by this controller's player is played,
 * spawns a card effect for spells or a scene creature for creature cards. Creatures are parented
 * to the first creature pivot that has no children, reset to the local origin and unit scale,
 * initialised, and told to play the card's actions. Init must first supply the owning player,
 * because IsValidGameCard rejects every card while PlayerController is null. Subscriptions follow
 * OnEnable and OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTGameCardEffectsControllerOld : MonoBehaviour
{
    public List<GameObject>  CreaturePivots;
    public List<GameObject>  SpellPivots;

    protected CFPTPlayerController  PlayerController;

    //
    // Properties
    //
    public bool IsInitialized { get; protected set; }

    //
    // Methods
    //
    public virtual void Init(List<GameObject> creaturePivots, List<GameObject> spellPivots, 
                             CFPTPlayerController playerController, bool forceInit = false)
    {
        // Without forceInit, later calls are ignored. Null or empty arguments keep the current
        // values.
        if (!IsInitialized || forceInit)
        {
            if (creaturePivots != null && creaturePivots.Count > 0)
                CreaturePivots = creaturePivots;

            if (spellPivots != null && spellPivots.Count > 0)
                SpellPivots = spellPivots;

            if (playerController != null)
                PlayerController = playerController;

            IsInitialized = true;
        }
    }

    protected void OnEnable()
    {
        BindEvents();   
    }

    protected void OnDisable()
    {
        UnBindEvents();
    }

    /// <summary>
    /// The card events are static, so every card's events arrive here. Owner filtering happens in
    /// IsValidGameCard.
    /// </summary>
    protected virtual void BindEvents()
    {
        // Bind events
        CFPTGameCard.OnGameCardDiscarded    += CFPTGameCard_OnGameCardDiscarded;
        CFPTGameCard.OnGameCardPlayed       += CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardPredeployed  += CFPTGameCard_OnGameCardPredeployed;
        CFPTGameCard.OnGameCardDeployed     += CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed    += CFPTGameCard_OnGameCardDestroyed;
    }

    /// <summary>
    /// Must remove the same handlers BindEvents added, or the static events keep calling this
    /// component after it is disabled.
    /// </summary>
    protected virtual void UnBindEvents()
    {
        // Unbind events
        CFPTGameCard.OnGameCardDiscarded    -= CFPTGameCard_OnGameCardDiscarded;
        CFPTGameCard.OnGameCardPlayed       -= CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardPredeployed  -= CFPTGameCard_OnGameCardPredeployed;
        CFPTGameCard.OnGameCardDeployed     -= CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed    -= CFPTGameCard_OnGameCardDestroyed;
    }

    /// <summary>
    /// Returns whatever the card manager creates for the card id, or null for a null card.
    /// </summary>
    public virtual CFPTGameCardEffect CreateCardEffect(CFPTGameCard gameCard)
    {
        CFPTGameCardEffect effect = null;

        if (gameCard != null)
        {
            effect = Singleton<CFPTCardManagerImpl>.Instance.CreateCardEffect(gameCard.CardId);
            if (effect != null)
            {
            }
        }

        return effect;
    }

    public virtual CFPTGameCreature CreateCardCreature(CFPTGameCard gameCard)
    {
        CFPTGameCreature creature = null;

        if (gameCard != null)
        {
            // The returned creature is given the card's id and card before it is placed and
            // initialised.
            creature = Singleton<CFPTCreatureManagerImpl>.Instance.GetGameCreatureFromCardId(gameCard.CardId);

            if (creature != null)
            {
                creature.CardId = gameCard.CardId;
                creature.GameCard = gameCard;

                // Placed and reset to the pivot's local origin and unit scale before Init runs.
                creature.transform.SetParent(GetCreaturePivot(creature));
                creature.transform.localPosition = Vector3.zero;
                creature.transform.localScale = Vector3.one;

                creature.Init(true);
                creature.gameObject.SetActive(true);
            }
        }

        return creature;
    }

    public virtual Transform GetPivot(CFPTGameCardEffect effect)
    {
        Transform pivot = gameObject.transform;
        if (SpellPivots != null && SpellPivots.Count > 0)
        {
        }

        return pivot;
    }

    /// <summary>
    /// Picks the first non-null pivot with no children. For pivots A (one child), B and C (both
    /// empty), B is chosen. When every pivot is occupied or the list is empty, the creature is
    /// parented to this controller's own transform.
    /// </summary>
    public virtual Transform GetCreaturePivot(CFPTGameCreature creature)
    {
        Transform pivot = gameObject.transform;
        if (CreaturePivots != null && CreaturePivots.Count > 0)
        {
            foreach (GameObject go in CreaturePivots)
            {
                if (go != null && go.transform.childCount == 0)
                {
                    pivot = go.transform;
                    break;
                }
            }
        }

        return pivot;
    }

    //
    // Event handlers
    //
    private void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard)
    {
        //
        // Creatures are bound to the gameplay scene
        // Spells require effects
        //
        if (IsValidGameCard(gameCard))
        {
            if (gameCard.CardData.Category != CFPTCardCategory.Creature)
            {
                CFPTGameCardEffect effect = CreateCardEffect(gameCard);
                if (effect != null)
                {
                }
            }
            else
            {
                CFPTGameCreature creature = CreateCardCreature(gameCard);
                if (creature != null)
                {
                    // Called after CreateCardCreature has run Init and activated the creature.
                    creature.PlayActions(gameCard);
                }
            }
        }
    }

    private void CFPTGameCard_OnGameCardDiscarded(CFPTGameCard gameCard)
    {
        
    }

    private void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption)
    {
        
    }

    private void CFPTGameCard_OnGameCardPredeployed(CFPTGameCard gameCard)
    {
        
    }

    private void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard)
    {
        
    }

    /// <summary>
    /// Requires a non-empty CardId, an owner on both sides, and the same player id.
    /// </summary>
    protected bool IsValidGameCard(CFPTGameCard gameCard)
    {
        return gameCard != null && !string.IsNullOrEmpty(gameCard.CardId) && 
               gameCard.PlayerController != null && PlayerController != null &&
               gameCard.PlayerController.Id == PlayerController.Id;
    }
}
