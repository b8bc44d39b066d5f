/*
 * Keeps a pool of character state slots in step with game cards as they are deployed and
 * destroyed. LoadControllers fills the pool from the scene when none was assigned, and
 * InitControllers initialises each slot. On deployment, ShowNewGameCardState takes the first slot
 * that is not activated and fills it if the card passes the buff or debuff rules relative to
 * PlayerController. On destruction, HideGameCardState frees every slot holding a card with the
 * same id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// C F P T U I character states controller.
/// </summary>
public class CFPTUICharacterStatesController : UIController
{
    #region Public Properties
    public List<CFPTUICharacterStateController> CharacterStates;
    public CFPTPlayerController PlayerController;
    public bool BuffStates = true;
    public bool DebuffStates = true;
    #endregion

    #region UIController
    /// <summary>
    /// Binds the events.
    /// </summary>
    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTGameCard.OnGameCardDeployed += CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
    }
    /// <summary>
    /// Uns the bind events.
    /// </summary>
    protected override void UnBindEvents()
    {
        CFPTGameCard.OnGameCardDeployed -= CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;
        base.UnBindEvents();
    }

    /// <summary>
    /// Loads the subcontrollers.
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();

        // The scene search runs when the inspector's list is missing or empty.
        if (CharacterStates == null || CharacterStates.Count == 0)
        {
            // This gathers every active slot in the loaded scenes, including slots under other
            // states controllers; inactive slots are not returned.
            CFPTUICharacterStateController[] characterStates = FindObjectsOfType<CFPTUICharacterStateController>();
            if (characterStates != null && characterStates.Length > 0)
            {
                this.CharacterStates = new List<CFPTUICharacterStateController>();
                this.CharacterStates.AddRange(characterStates);
            }
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        if (CharacterStates != null && CharacterStates.Count > 0)
        {
            foreach (var item in CharacterStates)
            {
                if (item != null)
                {
                    item.Init();
                }
            }
        }
    }
    #endregion

    #region Protected
    protected virtual void ShowNewGameCardState(CFPTGameCard gameCard)
    {
        if (gameCard != null && this.PlayerController != null)
        {
            // A free slot is looked up before the card rules are checked. When every slot is busy,
            // characterState is null and the card is not shown.
            CFPTUICharacterStateController characterState = GetFirstCharacterStatecontroller();
            // Buffs show only for cards owned by this PlayerController. Debuffs show only for
            // another player's cards whose level data has ShowLifetime set. For example, with both
            // flags true, an enemy debuff with ShowLifetime false is skipped.
            if (
                (this.BuffStates && gameCard.CardData.Type == CFPTCardType.Buff
                    && this.PlayerController.Id == gameCard.PlayerController.Id && characterState != null)
                ||
                (this.DebuffStates && gameCard.CardData.Type == CFPTCardType.Debuff
                    && this.PlayerController.Id != gameCard.PlayerController.Id && characterState != null
                    && gameCard.LevelData.ShowLifetime)
                )
            {
                // The card is set and refreshed first, then the slot is initialised and enabled.
                // Activate then marks it busy, so the next deployment picks another slot.
                characterState.SetNewCharacterState(gameCard);
                characterState.Init();
                characterState.gameObject.SetActive(true);
                characterState.Activate(true);
            }
        }
    }

    protected virtual void HideGameCardState(CFPTGameCard gameCard)
    {
        if (gameCard != null && !string.IsNullOrEmpty(gameCard.CardId) && CharacterStates != null && CharacterStates.Count > 0)
        {
            foreach (var item in CharacterStates)
            {
                // Slots are matched by card id, so every slot holding a card with that id is
                // freed, not only the first one.
                if (item != null && item.GameCard != null && !string.IsNullOrEmpty(item.GameCard.CardId)
                    && item.GameCard.CardId.Equals(gameCard.CardId))
                {
                    item.gameObject.SetActive(false);
                    // Activate(false) makes the slot available to GetFirstCharacterStatecontroller
                    // again; SetNewCharacterState(null) then drops the card.
                    item.Activate(false);
                    item.SetNewCharacterState(null);
                }
            }
        }
    }

    protected virtual CFPTUICharacterStateController GetFirstCharacterStatecontroller()
    {
        CFPTUICharacterStateController returnValue = null;
        if (CharacterStates != null && CharacterStates.Count > 0)
        {
            foreach (var item in CharacterStates)
            {
                // Returns the first non-null slot in list order that is not activated, or null
                // when the list is empty or every slot is busy.
                if (item != null && !item.IsActivated)
                {
                    returnValue = item;
                    break;
                }
            }
        }

        return returnValue;
    }
    #endregion

    #region Event Handlers
    private void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption)
    {
        if (gameCard != null && gameCard.PlayerController != null)
        {
            HideGameCardState(gameCard);
        }
    }

    private void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard)
    {
        // Requiring a player controller keeps the Id comparisons in ShowNewGameCardState from
        // dereferencing null.
        if (gameCard != null && gameCard.PlayerController != null)
        {
            ShowNewGameCardState(gameCard);
        }
    }
    #endregion
}
