/*
 * Manages one player's row of action-card slots. On load it reads from the current game mode
 * whether cards are used (usePentagrams) and, when no slots were assigned, collects every
 * CFPTUIActionController in the scene. The static CFPTGameCard events are filtered to this panel's
 * player. A played card takes a slot; a destroyed card, or outside NormalMode a predeployed card,
 * empties every slot holding the same card id. Subclasses can narrow which cards are shown by
 * overriding IsValidGameCard.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CFPTUIActionsController : CFPTUIPlayerBaseController
{
    public List<CFPTUIActionController> Actions;

    /// <summary>
    /// In NormalMode each card takes the first inactive slot; otherwise every card goes to the
    /// first slot, and slots are also freed at predeploy.
    /// </summary>
    public bool NormalMode;

    /// <summary>
    /// Cached from the game mode in LoadControllers; when false, every card handler ignores its
    /// event and InitControllers skips slot setup.
    /// </summary>
    protected bool useCards;

    protected override void BindEvents()
    {
        base.BindEvents();

        CFPTGameCard.OnGameCardPlayed += CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardPredeployed += CFPTGameCard_OnGameCardPredeployed;
        CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
    }

    protected override void UnBindEvents()
    {
        CFPTGameCard.OnGameCardPlayed -= CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardPredeployed -= CFPTGameCard_OnGameCardPredeployed;
        CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;

        base.UnBindEvents();
    }

    protected override void LoadControllers()
    {
        base.LoadControllers();

        useCards = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.usePentagrams;
        
        if (Actions == null || Actions.Count == 0 && useCards)
        {
            // Searches the whole scene, not only this panel's children.
            CFPTUIActionController[] aux = Object.FindObjectsOfType<CFPTUIActionController>();

            if (aux != null && aux.Length > 0)
            {
                Actions = new List<CFPTUIActionController>();
                Actions.AddRange(aux);
            }
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        if (Actions != null && Actions.Count > 0 && useCards)
        {
            foreach (CFPTUIActionController action in Actions)
            {
                if (action != null)
                {
                    // Slots start with Init(false); ShowNewGameCardAction later calls Init(true)
                    // when a card is assigned.
                    action.Init(false);
                }
            }
        }
    }
    
    protected virtual void ShowNewGameCardAction(CFPTGameCard gameCard)
    {
        if (gameCard != null)
        {
            CFPTUIActionController action = GetFirstAvailableAction(gameCard);

            if (action != null)
            {
                // The slot gets its card id and card before Init and is shown before Activate,
                // which runs last so its Refresh sees IsActivated already true.
                action.CardId = gameCard.CardId;
                action.SetNewGameCard(gameCard);
                action.Init(true);
                action.gameObject.SetActive(true);
                action.Activate(true);
            }
        }
    }

    protected virtual void HideGameCardAction(CFPTGameCard gameCard)
    {
        if (gameCard != null && !string.IsNullOrEmpty(gameCard.CardId) && Actions != null && Actions.Count > 0)
        {
            foreach (CFPTUIActionController controller in Actions)
            {
                // Matching is by card id, so every slot holding a card with that id is cleared,
                // not only the first.
                if (controller != null && controller.GameCard != null && !string.IsNullOrEmpty(controller.GameCard.CardId)
                    && controller.GameCard.CardId.Equals(gameCard.CardId))
                {
                    // Hiding, deactivating and dropping the card returns the slot to the pool
                    // GetFirstAvailableAction searches in NormalMode.
                    controller.gameObject.SetActive(false);
                    controller.Activate(false);
                    controller.SetNewGameCard(null);
                }
            }
        }
    }

    /// <summary>
    /// Returns null when the list is empty or, in NormalMode, when every slot is null or activated;
    /// the played card is then not shown. Example: slots [A active, B inactive, C inactive] in
    /// NormalMode give B.
    /// </summary>
    protected virtual CFPTUIActionController GetFirstAvailableAction(CFPTGameCard gameCard)
    {
        CFPTUIActionController action = null;

        if (Actions != null && Actions.Count > 0)
        {
            if (NormalMode)
            {
                // normal mode -> activamos la primera carta deactivada (que no este ocupada...)
                for (int i = 0; i < Actions.Count; i++)
                {
                    CFPTUIActionController current = Actions[i];
                    if (current != null && !current.IsActivated)
                    {
                        action = current;
                        break;
                    }
                }
            }
            else if (action == null)
            {
                //  otro modo -> activamos siempre la primera carta
                action = Actions[0];
            }
        }

        return action;
    }

    /// <summary>
    /// The base version accepts every card; subclasses override it to filter.
    /// </summary>
    public virtual bool IsValidGameCard(CFPTGameCard gameCard)
    {
        return true;
    }

    protected virtual void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard)
    {
        // Only cards owned by this panel's player controller are handled, and only when the game
        // mode uses cards.
        if (gameCard != null && gameCard.PlayerController != null && gameCard.PlayerController.Id == PlayerController.Id
            && useCards && IsValidGameCard(gameCard))
        {
            ShowNewGameCardAction(gameCard);
        }
    }

    protected virtual void CFPTGameCard_OnGameCardPredeployed(CFPTGameCard gameCard)
    {
        // Predeploy frees slots only outside NormalMode; in NormalMode slots are freed only when
        // the card is destroyed.
        if (!NormalMode && gameCard != null && gameCard.PlayerController != null && gameCard.PlayerController.Id == PlayerController.Id
            && useCards)
        {
            HideGameCardAction(gameCard);
        }
    }

    protected virtual void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption)
    {
        if (gameCard != null && gameCard.PlayerController != null && gameCard.PlayerController.Id == PlayerController.Id
            && useCards)
        {
            HideGameCardAction(gameCard);
        }
    }
}
