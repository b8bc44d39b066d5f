/*
 * Keeps, per player, the game actions built from each card's level data and drives them from
 * static card events. Deploy starts deploy and then over-time actions, each over-time tick updates
 * started lifetime actions, attack and destroy start actions of their own trigger, and cancel
 * cancels all of a card's actions. AddAllActions and AddAction fill the pool, RemoveAllActions and
 * RemoveAction take from it, and the Get methods filter it by card and then by trigger.
 * RemoveAllActions reads the pool without a null check, so Init or an AddAction call has to come
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFPTActionManagerImpl : MonoBehaviour
{
    public bool IsInitialized { get; protected set; }

    /// <summary>
    /// Maps a player id to the actions of all that player's cards; one list mixes actions of
    /// different cards, told apart by their GameCard.
    /// </summary>
    public Dictionary<PlayerControllerId, List<CFPTGameAction>> ActiveActionsPool { get; protected set; }

    /// <summary>
    /// The pool is replaced by an empty dictionary on every call, whatever forceInit is, so a
    /// second call forgets every tracked action; none of them is finished, deactivated or destroyed
    /// here.
    /// </summary>
    public virtual void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            IsInitialized = true;
        }

        ActiveActionsPool = new Dictionary<PlayerControllerId, List<CFPTGameAction>>();
    }

    /// <summary>
    /// The card events are static, so handlers are attached only while this component is enabled
    /// and detached on disable; a disabled manager reacts to no card.
    /// </summary>
    protected virtual void OnEnable()
    {
        BindEvents();
    }

    protected virtual void OnDisable()
    {
        UnBindEvents();
    }
    
    #region Events

    protected virtual void BindEvents()
    {
        CFPTGameCard.OnGameCardDeployed += CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
        CFPTGameCard.OnGameCardCancelled += CFPTGameCard_OnGameCardCancelled;
        CFPTGameCard.OnGameCardOverTimeUpdate += CFPTGameCard_OnGameCardOverTimeUpdate;
        CFPTGameCard.OnGameCardAttack += CFPTGameCard_OnGameCardAttack;
    }

    protected virtual void UnBindEvents()
    {
        CFPTGameCard.OnGameCardDeployed -= CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;
        CFPTGameCard.OnGameCardCancelled -= CFPTGameCard_OnGameCardCancelled;
        CFPTGameCard.OnGameCardOverTimeUpdate -= CFPTGameCard_OnGameCardOverTimeUpdate;
        CFPTGameCard.OnGameCardAttack -= CFPTGameCard_OnGameCardAttack;
    }

    #endregion

    #region Actions

    /// <summary>
    /// Creates one action per level-data entry with a non-empty Id, all under the owner's id; null
    /// entries and empty ids are skipped, and a card without owner, level data or actions adds
    /// nothing. Adding the same card twice gives it a second set of actions.
    /// </summary>
    public void AddAllActions(CFPTGameCard gameCard, bool autoActivate = true)
    {
        if (gameCard != null && gameCard.PlayerController != null
           && gameCard.LevelData != null && gameCard.LevelData.Actions != null
           && gameCard.LevelData.Actions.Count > 0)
        {
            List<CFPTCardLevelActionData> allActions = gameCard.LevelData.Actions;
            // The owner id is the pool key that removal and the event handlers look up, so a
            // card's PlayerController has to stay the same while its actions are pooled.
            PlayerControllerId playerId = gameCard.PlayerController.Id;

            foreach (CFPTCardLevelActionData cardActionData in allActions)
            {
                if (cardActionData != null && !string.IsNullOrEmpty(cardActionData.Id))
                {
                    AddAction(cardActionData.Id, gameCard, playerId, autoActivate);
                }
            }
        }
    }

    public void AddAction(string actionId, CFPTGameCard gameCard, PlayerControllerId playerId, bool autoActivate = true)
    {
        if (!string.IsNullOrEmpty(actionId) && gameCard != null)
        {
            // Created lazily so actions can be added before Init.
            if (ActiveActionsPool == null)
            {
                ActiveActionsPool = new Dictionary<PlayerControllerId, List<CFPTGameAction>>();
            }

            if (!ActiveActionsPool.ContainsKey(playerId))
            {
                ActiveActionsPool[playerId] = new List<CFPTGameAction>();
            }

            List<CFPTGameAction> gameActions = ActiveActionsPool[playerId];

            // A null list stored under the id is replaced by a new one, which is written back
            // below.
            if (gameActions == null)
            {
                gameActions = new List<CFPTGameAction>();
            }

            // A null result from the factory adds nothing; only the empty list created above
            // remains for the player.
            CFPTGameAction gameAction = CFPTGameActionFactory.CreateGameAction(actionId);

            if (gameAction != null)
            {
                gameAction.GameCard = gameCard;
                // The flag reads ActionData, so if the factory left it null the flag stays false
                // and the action never gets over-time updates.
                gameAction.IsLifetimeAction = IsLifetimeAction(gameAction);

                gameActions.Add(gameAction);

                ActiveActionsPool[playerId] = gameActions;

                // With autoActivate false the action waits in the pool inactive: over-time updates
                // skip it, though deploy, attack, destroy and cancel events still reach it.
                if (autoActivate)
                {
                    gameAction.Activate();
                }
            }
        }
    }

    /// <summary>
    /// Matches by the CardId string, not by card instance, so every card of this player with that
    /// id loses its actions, e.g. two played copies of one card. Each match is finished, optionally
    /// deactivated and its GameObject destroyed; the rest, without null entries, go into a new list
    /// that replaces the old one.
    /// </summary>
    public virtual void RemoveAllActions(CFPTGameCard gameCard, bool deactivateOnRemove = true)
    {
        if (gameCard != null && gameCard.PlayerController != null && !string.IsNullOrEmpty(gameCard.CardId))
        {
            PlayerControllerId playerId = gameCard.PlayerController.Id;

            if (ActiveActionsPool.ContainsKey(playerId))
            {
                List<CFPTGameAction> gameActions = ActiveActionsPool[playerId];
                List<CFPTGameAction> newGameActions = new List<CFPTGameAction>();

                if (gameActions != null && gameActions.Count > 0)
                {
                    for (int i = 0, count = gameActions.Count; i < count; i++)
                    {
                        CFPTGameAction gameAction = gameActions[i];

                        if (gameAction != null && gameAction.GameCard != null && gameAction.GameCard.PlayerController != null
                            && gameAction.GameCard.PlayerController.Id == playerId
                            && !string.IsNullOrEmpty(gameAction.GameCard.CardId)
                            && gameAction.GameCard.CardId.Equals(gameCard.CardId))
                        {
                            // FinishAction comes first so the action ends its own work (the absorb
                            // action unsubscribes there) before it is switched off and destroyed.
                            gameAction.FinishAction();

                            if (deactivateOnRemove)
                            {
                                gameAction.Deactivate();
                            }

                            Destroy(gameAction.gameObject);
                        }
                        else if (gameAction != null)
                        {
                            newGameActions.Add(gameAction);
                        }
                    }

                    // Building a new list instead of removing in place keeps the loop's cached
                    // count and indexes valid.
                    gameActions = newGameActions;
                    ActiveActionsPool[playerId] = gameActions;
                }
            }
        }
    }

    /// <summary>
    /// Removes only the first action whose ActionId matches for the same player and the same card.
    /// </summary>
    public virtual void RemoveAction(CFPTGameAction actionToRemove, bool deactivateOnRemove = true)
    {
        if (actionToRemove != null && ActiveActionsPool != null && ActiveActionsPool.Count > 0
            && actionToRemove.GameCard != null && actionToRemove.GameCard.PlayerController != null
            && !string.IsNullOrEmpty(actionToRemove.ActionId))
        {
            // A match needs the same player, the same ActionId and the same card by Equals; unlike
            // RemoveAllActions the action is neither finished nor destroyed, only optionally
            // deactivated and dropped from the list.
            PlayerControllerId playerId = actionToRemove.GameCard.PlayerController.Id;

            if (ActiveActionsPool.ContainsKey(playerId))
            {
                List<CFPTGameAction> gameActions = ActiveActionsPool[playerId];

                if (gameActions != null && gameActions.Count > 0)
                {
                    int indexToRemove = -1;

                    for (int i = 0, count = gameActions.Count; i < count; i++)
                    {
                        CFPTGameAction gameAction = gameActions[i];

                        if (gameAction != null && gameAction.GameCard != null && gameAction.GameCard.PlayerController != null
                            && gameAction.GameCard.PlayerController.Id == playerId
                            && !string.IsNullOrEmpty(gameAction.ActionId)
                            && gameAction.ActionId.Equals(actionToRemove.ActionId)
                            && gameAction.GameCard.Equals(actionToRemove.GameCard))
                        {
                            if (deactivateOnRemove)
                            {
                                gameAction.Deactivate();
                            }

                            indexToRemove = i;

                            break;
                        }
                    }

                    // With no match the list is unchanged; a card holding two actions of one id
                    // needs two calls to lose both.
                    if (indexToRemove >= 0)
                    {
                        gameActions.RemoveAt(indexToRemove);
                    }

                    ActiveActionsPool[playerId] = gameActions;
                }
            }
        }
    }

    #endregion

    #region GameActions

    /// <summary>
    /// Returns null when the card has no owner, no level-data actions, or its owner has no list;
    /// otherwise a possibly empty list. Actions are matched by card instance via Equals, not by
    /// CardId.
    /// </summary>
    public virtual List<CFPTGameAction> GetActions(CFPTGameCard gameCard)
    {
        List<CFPTGameAction> result = null;

        if (gameCard != null && gameCard.LevelData != null && gameCard.LevelData.Actions != null
            && gameCard.LevelData.Actions.Count > 0 && gameCard.PlayerController != null)
        {
            PlayerControllerId playerId = gameCard.PlayerController.Id;

            if (ActiveActionsPool != null && ActiveActionsPool.ContainsKey(playerId))
            {
                List<CFPTGameAction> gameActions = ActiveActionsPool[playerId];

                if (gameActions != null && gameActions.Count > 0)
                {
                    result = new List<CFPTGameAction>();

                    foreach (CFPTGameAction gameAction in gameActions)
                    {
                        if (gameAction != null && gameAction.GameCard != null && gameAction.GameCard.Equals(gameCard))
                        {
                            result.Add(gameAction);
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns null when GetActions gives null or an empty list, otherwise the possibly empty
    /// subset with trigger OnDeploy; the other three getters differ only in the trigger tested.
    /// </summary>
    public virtual List<CFPTGameAction> GetDeployActions(CFPTGameCard gameCard)
    {
        List<CFPTGameAction> result = null;

        List<CFPTGameAction> gameActions = GetActions(gameCard);

        if (gameActions != null && gameActions.Count > 0)
        {
            result = new List<CFPTGameAction>();

            foreach (CFPTGameAction gameAction in gameActions)
            {
                if (IsDeployAction(gameAction))
                {
                    result.Add(gameAction);
                }
            }
        }

        return result;
    }

    public virtual List<CFPTGameAction> GetDestroyActions(CFPTGameCard gameCard)
    {
        List<CFPTGameAction> result = null;

        List<CFPTGameAction> gameActions = GetActions(gameCard);

        if (gameActions != null && gameActions.Count > 0)
        {
            result = new List<CFPTGameAction>();

            foreach (CFPTGameAction gameAction in gameActions)
            {
                if (IsDestroyAction(gameAction))
                {
                    result.Add(gameAction);
                }
            }
        }

        return result;
    }

    public virtual List<CFPTGameAction> GetLifetimeActions(CFPTGameCard gameCard)
    {
        List<CFPTGameAction> result = null;

        List<CFPTGameAction> gameActions = GetActions(gameCard);

        if (gameActions != null && gameActions.Count > 0)
        {
            result = new List<CFPTGameAction>();

            foreach (CFPTGameAction gameAction in gameActions)
            {
                if (IsLifetimeAction(gameAction))
                {
                    result.Add(gameAction);
                }
            }
        }

        return result;
    }

    public virtual List<CFPTGameAction> GetAttackActions(CFPTGameCard gameCard)
    {
        List<CFPTGameAction> result = null;

        List<CFPTGameAction> gameActions = GetActions(gameCard);

        if (gameActions != null && gameActions.Count > 0)
        {
            result = new List<CFPTGameAction>();

            foreach (CFPTGameAction gameAction in gameActions)
            {
                if (IsAttackAction(gameAction))
                {
                    result.Add(gameAction);
                }
            }
        }

        return result;
    }
    
    #endregion

    #region Actions
    
    /// <summary>
    /// A null action or missing ActionData never matches a trigger, so such an action is never
    /// started by the card events, though a cancel still reaches it.
    /// </summary>
    protected virtual bool IsDeployAction(CFPTGameAction gameAction)
    {
        return gameAction != null && gameAction.ActionData != null 
               && gameAction.ActionData.Trigger == CFPTActionTrigger.OnDeploy;
    }

    protected virtual bool IsDestroyAction(CFPTGameAction gameAction)
    {
        return gameAction != null && gameAction.ActionData != null 
               && gameAction.ActionData.Trigger == CFPTActionTrigger.OnDestroy;
    }

    protected virtual bool IsLifetimeAction(CFPTGameAction gameAction)
    {
        return gameAction != null && gameAction.ActionData != null 
               && gameAction.ActionData.Trigger == CFPTActionTrigger.OverTime;
    }

    protected virtual bool IsAttackAction(CFPTGameAction gameAction)
    {
        return gameAction != null && gameAction.ActionData != null 
               && gameAction.ActionData.Trigger == CFPTActionTrigger.OnAttack;
    }
    #endregion

    #region Events

    /// <summary>
    /// Deploy actions of the card are started first, then its over-time actions, which from then on
    /// can receive UpdateAction on each over-time event.
    /// </summary>
    protected virtual void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard)
    {
        List<CFPTGameAction> deployActions = GetDeployActions(gameCard);

        if (deployActions != null && deployActions.Count > 0)
        {
            foreach (CFPTGameAction deployAction in deployActions)
            {
                deployAction.StartAction();
            }
        }
        
        List<CFPTGameAction> lifetimeActions = GetLifetimeActions(gameCard);

        if (lifetimeActions != null && lifetimeActions.Count > 0)
        {
            foreach (CFPTGameAction lifetimeAction in lifetimeActions)
            {
                lifetimeAction.StartAction();
            }
        }
    }

    /// <summary>
    /// Only actions that are activated, started and flagged lifetime when added get updated; one
    /// added with autoActivate false, or not yet started by a deploy, is skipped.
    /// </summary>
    protected virtual void CFPTGameCard_OnGameCardOverTimeUpdate(CFPTGameCard gameCard)
    {
        List<CFPTGameAction> lifetimeActions = GetLifetimeActions(gameCard);

        if (lifetimeActions != null && lifetimeActions.Count > 0)
        {
            foreach (CFPTGameAction lifetimeAction in lifetimeActions)
            {
                if (lifetimeAction.IsActivated && lifetimeAction.IsStarted && lifetimeAction.IsLifetimeAction)
                {
                    lifetimeAction.UpdateAction();
                }
            }
        }
    }

    /// <summary>
    /// StartAction is called again on every attack of the card, for each of its OnAttack actions.
    /// </summary>
    protected virtual void CFPTGameCard_OnGameCardAttack(CFPTGameCard gameCard)
    {
        List<CFPTGameAction> attackActions = GetAttackActions(gameCard);

        if (attackActions != null && attackActions.Count > 0)
        {
            foreach (CFPTGameAction attackAction in attackActions)
            {
                attackAction.StartAction();
            }
        }
    }

    /// <summary>
    /// A card destroyed by interruption gets none of its OnDestroy actions started; either way the
    /// actions stay in the pool.
    /// </summary>
    protected virtual void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption)
    {
        if (!destroyedByInterruption)
        {
            List<CFPTGameAction> destroyActions = GetDestroyActions(gameCard);

            if (destroyActions != null && destroyActions.Count > 0)
            {
                foreach (CFPTGameAction actionToStart in destroyActions)
                {
                    actionToStart.StartAction();
                }
            }
        }
    }
    
    /// <summary>
    /// Cancels every action of the card whatever its trigger; this handler leaves the actions in
    /// the pool.
    /// </summary>
    protected virtual void CFPTGameCard_OnGameCardCancelled(CFPTGameCard gameCard)
    {
        List<CFPTGameAction> gameActions = GetActions(gameCard);

        if (gameActions != null && gameActions.Count > 0)
        {
            foreach (CFPTGameAction gameAction in gameActions)
            {
                gameAction.CancelAction();
            }
        }
    }
    #endregion
}
