using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks the actions created for each player's cards and runs them in response to card events.
/// </summary>
public class WELREVIKActionManagerImpl : MonoBehaviour
{
    public bool IsInitialized { get; protected set; }

    public Dictionary<PlayerControllerId, List<WELREVIKGameAction>> ActiveActionsPool { get; protected set; }

    /// <summary>
    /// The action pool is recreated on every call, even a repeated one, which discards any actions
    /// already registered.
    /// </summary>
    public virtual void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            IsInitialized = true;
        }

        ActiveActionsPool = new Dictionary<PlayerControllerId, List<WELREVIKGameAction>>();
    }

    /// <summary>
    /// Card events are static, so unbinding on disable keeps a disabled manager from still
    /// receiving callbacks.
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
        WELREVIKGameCard.OnGameCardDeployed += WELREVIKGameCard_OnGameCardDeployed;
        WELREVIKGameCard.OnGameCardDestroyed += WELREVIKGameCard_OnGameCardDestroyed;
        WELREVIKGameCard.OnGameCardCancelled += WELREVIKGameCard_OnGameCardCancelled;
        WELREVIKGameCard.OnGameCardOverTimeUpdate += WELREVIKGameCard_OnGameCardOverTimeUpdate;
        WELREVIKGameCard.OnGameCardAttack += WELREVIKGameCard_OnGameCardAttack;
    }

    protected virtual void UnBindEvents()
    {
        WELREVIKGameCard.OnGameCardDeployed -= WELREVIKGameCard_OnGameCardDeployed;
        WELREVIKGameCard.OnGameCardDestroyed -= WELREVIKGameCard_OnGameCardDestroyed;
        WELREVIKGameCard.OnGameCardCancelled -= WELREVIKGameCard_OnGameCardCancelled;
        WELREVIKGameCard.OnGameCardOverTimeUpdate -= WELREVIKGameCard_OnGameCardOverTimeUpdate;
        WELREVIKGameCard.OnGameCardAttack -= WELREVIKGameCard_OnGameCardAttack;
    }

    #endregion

    #region Actions

    /// <summary>
    /// Creates one action for each valid action id in the card's level data. A card with no actions
    /// adds nothing.
    /// </summary>
    public void AddAllActions(WELREVIKGameCard gameCard, bool autoActivate = true)
    {
        if (gameCard != null && gameCard.PlayerController != null
           && gameCard.LevelData != null && gameCard.LevelData.Actions != null
           && gameCard.LevelData.Actions.Count > 0)
        {
            List<WELREVIKCardLevelActionData> allActions = gameCard.LevelData.Actions;
            PlayerControllerId playerId = gameCard.PlayerController.Id;

            foreach (WELREVIKCardLevelActionData cardActionData in allActions)
            {
                if (cardActionData != null && !string.IsNullOrEmpty(cardActionData.Id))
                {
                    AddAction(cardActionData.Id, gameCard, playerId, autoActivate);
                }
            }
        }
    }

    public void AddAction(string actionId, WELREVIKGameCard gameCard, PlayerControllerId playerId, bool autoActivate = true)
    {
        if (!string.IsNullOrEmpty(actionId) && gameCard != null)
        {
            if (ActiveActionsPool == null)
            {
                ActiveActionsPool = new Dictionary<PlayerControllerId, List<WELREVIKGameAction>>();
            }

            if (!ActiveActionsPool.ContainsKey(playerId))
            {
                // A player's list is created the first time one of that player's actions is added.
                ActiveActionsPool[playerId] = new List<WELREVIKGameAction>();
            }

            List<WELREVIKGameAction> gameActions = ActiveActionsPool[playerId];

            if (gameActions == null)
            {
                gameActions = new List<WELREVIKGameAction>();
            }

            // Every call creates a new instance, so adding the same id twice gives two separate
            // actions.
            WELREVIKGameAction gameAction = WELREVIKGameActionFactory.CreateGameAction(actionId);

            if (gameAction != null)
            {
                gameAction.GameCard = gameCard;
                // IsLifetimeAction is read from ActionData, which the factory has already copied
                // from the prefab.
                gameAction.IsLifetimeAction = IsLifetimeAction(gameAction);

                gameActions.Add(gameAction);

                // Writes the list back in case a new one was made because the stored entry was
                // null.
                ActiveActionsPool[playerId] = gameActions;

                if (autoActivate)
                {
                    // Activation happens right after the action is registered, so its listeners
                    // are bound before any card event starts it.
                    gameAction.Activate();
                }
            }
        }
    }

    /// <summary>
    /// Removes every action of every card that shares this card's CardId for this player, not only
    /// the actions of this instance. ActiveActionsPool must not be null here.
    /// </summary>
    public virtual void RemoveAllActions(WELREVIKGameCard gameCard, bool deactivateOnRemove = true)
    {
        if (gameCard != null && gameCard.PlayerController != null && !string.IsNullOrEmpty(gameCard.CardId))
        {
            PlayerControllerId playerId = gameCard.PlayerController.Id;

            if (ActiveActionsPool.ContainsKey(playerId))
            {
                List<WELREVIKGameAction> gameActions = ActiveActionsPool[playerId];
                List<WELREVIKGameAction> newGameActions = new List<WELREVIKGameAction>();

                if (gameActions != null && gameActions.Count > 0)
                {
                    for (int i = 0, count = gameActions.Count; i < count; i++)
                    {
                        WELREVIKGameAction gameAction = gameActions[i];

                        if (gameAction != null && gameAction.GameCard != null && gameAction.GameCard.PlayerController != null
                            && gameAction.GameCard.PlayerController.Id == playerId
                            && !string.IsNullOrEmpty(gameAction.GameCard.CardId)
                            && gameAction.GameCard.CardId.Equals(gameCard.CardId))
                        {
                            // Each action is finished before it is deactivated and its object
                            // destroyed, so it can release its listeners first.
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

                    gameActions = newGameActions;
                    ActiveActionsPool[playerId] = gameActions;
                }
            }
        }
    }

    /// <summary>
    /// Removes only the first action whose ActionId matches for the same player, which may belong
    /// to another card.
    /// </summary>
    public virtual void RemoveAction(WELREVIKGameAction actionToRemove, bool deactivateOnRemove = true)
    {
        if (actionToRemove != null && ActiveActionsPool != null && ActiveActionsPool.Count > 0
            && actionToRemove.GameCard != null && actionToRemove.GameCard.PlayerController != null
            && !string.IsNullOrEmpty(actionToRemove.ActionId))
        {
            PlayerControllerId playerId = actionToRemove.GameCard.PlayerController.Id;

            if (ActiveActionsPool.ContainsKey(playerId))
            {
                List<WELREVIKGameAction> gameActions = ActiveActionsPool[playerId];

                if (gameActions != null && gameActions.Count > 0)
                {
                    // The index is recorded and the entry removed after the loop, so the list is
                    // not changed while it is being iterated.
                    int indexToRemove = -1;

                    for (int i = 0, count = gameActions.Count; i < count; i++)
                    {
                        WELREVIKGameAction gameAction = gameActions[i];

                        if (gameAction != null && gameAction.GameCard != null && gameAction.GameCard.PlayerController != null
                            && gameAction.GameCard.PlayerController.Id == playerId
                            && !string.IsNullOrEmpty(gameAction.ActionId)
                            && gameAction.ActionId.Equals(actionToRemove.ActionId))
                        {
                            if (deactivateOnRemove)
                            {
                                gameAction.Deactivate();
                            }

                            indexToRemove = i;

                            break;
                        }
                    }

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
    /// Matches actions by card instance. Returns null, not an empty list, when the card has no
    /// configured actions or the player has no pool.
    /// </summary>
    public virtual List<WELREVIKGameAction> GetActions(WELREVIKGameCard gameCard)
    {
        List<WELREVIKGameAction> result = null;

        if (gameCard != null && gameCard.LevelData != null && gameCard.LevelData.Actions != null
            && gameCard.LevelData.Actions.Count > 0 && gameCard.PlayerController != null)
        {
            PlayerControllerId playerId = gameCard.PlayerController.Id;

            if (ActiveActionsPool != null && ActiveActionsPool.ContainsKey(playerId))
            {
                List<WELREVIKGameAction> gameActions = ActiveActionsPool[playerId];

                if (gameActions != null && gameActions.Count > 0)
                {
                    result = new List<WELREVIKGameAction>();

                    foreach (WELREVIKGameAction gameAction in gameActions)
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
    /// Each filter below returns null when the card has no actions and an empty list when none of
    /// its actions match.
    /// </summary>
    public virtual List<WELREVIKGameAction> GetDeployActions(WELREVIKGameCard gameCard)
    {
        List<WELREVIKGameAction> result = null;

        List<WELREVIKGameAction> gameActions = GetActions(gameCard);

        if (gameActions != null && gameActions.Count > 0)
        {
            result = new List<WELREVIKGameAction>();

            foreach (WELREVIKGameAction gameAction in gameActions)
            {
                if (IsDeployAction(gameAction))
                {
                    result.Add(gameAction);
                }
            }
        }

        return result;
    }

    public virtual List<WELREVIKGameAction> GetDestroyActions(WELREVIKGameCard gameCard)
    {
        List<WELREVIKGameAction> result = null;

        List<WELREVIKGameAction> gameActions = GetActions(gameCard);

        if (gameActions != null && gameActions.Count > 0)
        {
            result = new List<WELREVIKGameAction>();

            foreach (WELREVIKGameAction gameAction in gameActions)
            {
                if (IsDestroyAction(gameAction))
                {
                    result.Add(gameAction);
                }
            }
        }

        return result;
    }

    public virtual List<WELREVIKGameAction> GetLifetimeActions(WELREVIKGameCard gameCard)
    {
        List<WELREVIKGameAction> result = null;

        List<WELREVIKGameAction> gameActions = GetActions(gameCard);

        if (gameActions != null && gameActions.Count > 0)
        {
            result = new List<WELREVIKGameAction>();

            foreach (WELREVIKGameAction gameAction in gameActions)
            {
                if (IsLifetimeAction(gameAction))
                {
                    result.Add(gameAction);
                }
            }
        }

        return result;
    }

    public virtual List<WELREVIKGameAction> GetAttackActions(WELREVIKGameCard gameCard)
    {
        List<WELREVIKGameAction> result = null;

        List<WELREVIKGameAction> gameActions = GetActions(gameCard);

        if (gameActions != null && gameActions.Count > 0)
        {
            result = new List<WELREVIKGameAction>();

            foreach (WELREVIKGameAction gameAction in gameActions)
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
    
    protected virtual bool IsDeployAction(WELREVIKGameAction gameAction)
    {
        return gameAction != null && gameAction.ActionData != null 
               && gameAction.ActionData.Trigger == WELREVIKActionTrigger.OnDeploy;
    }

    protected virtual bool IsDestroyAction(WELREVIKGameAction gameAction)
    {
        return gameAction != null && gameAction.ActionData != null 
               && gameAction.ActionData.Trigger == WELREVIKActionTrigger.OnDestroy;
    }

    /// <summary>
    /// Actions that use the OverTime trigger are treated as lifetime actions.
    /// </summary>
    protected virtual bool IsLifetimeAction(WELREVIKGameAction gameAction)
    {
        return gameAction != null && gameAction.ActionData != null 
               && gameAction.ActionData.Trigger == WELREVIKActionTrigger.OverTime;
    }

    protected virtual bool IsAttackAction(WELREVIKGameAction gameAction)
    {
        return gameAction != null && gameAction.ActionData != null 
               && gameAction.ActionData.Trigger == WELREVIKActionTrigger.OnAttack;
    }
    #endregion

    #region Events

    /// <summary>
    /// Deploy actions start before lifetime actions.
    /// </summary>
    protected virtual void WELREVIKGameCard_OnGameCardDeployed(WELREVIKGameCard gameCard)
    {
        List<WELREVIKGameAction> deployActions = GetDeployActions(gameCard);

        if (deployActions != null && deployActions.Count > 0)
        {
            foreach (WELREVIKGameAction deployAction in deployActions)
            {
                deployAction.StartAction();
            }
        }
        
        List<WELREVIKGameAction> lifetimeActions = GetLifetimeActions(gameCard);

        if (lifetimeActions != null && lifetimeActions.Count > 0)
        {
            foreach (WELREVIKGameAction lifetimeAction in lifetimeActions)
            {
                lifetimeAction.StartAction();
            }
        }
    }

    protected virtual void WELREVIKGameCard_OnGameCardOverTimeUpdate(WELREVIKGameCard gameCard)
    {
        List<WELREVIKGameAction> lifetimeActions = GetLifetimeActions(gameCard);

        if (lifetimeActions != null && lifetimeActions.Count > 0)
        {
            foreach (WELREVIKGameAction lifetimeAction in lifetimeActions)
            {
                // Updates run only on actions that have been activated, started and marked
                // lifetime, so updates arriving before deploy are ignored.
                if (lifetimeAction.IsActivated && lifetimeAction.IsStarted && lifetimeAction.IsLifetimeAction)
                {
                    lifetimeAction.UpdateAction();
                }
            }
        }
    }

    protected virtual void WELREVIKGameCard_OnGameCardAttack(WELREVIKGameCard gameCard)
    {
        List<WELREVIKGameAction> attackActions = GetAttackActions(gameCard);

        if (attackActions != null && attackActions.Count > 0)
        {
            foreach (WELREVIKGameAction attackAction in attackActions)
            {
                attackAction.StartAction();
            }
        }
    }

    protected virtual void WELREVIKGameCard_OnGameCardDestroyed(WELREVIKGameCard gameCard, bool destroyedByInterruption)
    {
        // A card destroyed by interruption never fires its destroy actions.
        if (!destroyedByInterruption)
        {
            List<WELREVIKGameAction> destroyActions = GetDestroyActions(gameCard);

            if (destroyActions != null && destroyActions.Count > 0)
            {
                foreach (WELREVIKGameAction actionToStart in destroyActions)
                {
                    actionToStart.StartAction();
                }
            }
        }
    }
    
    /// <summary>
    /// Cancels every action of the card, whatever its trigger.
    /// </summary>
    protected virtual void WELREVIKGameCard_OnGameCardCancelled(WELREVIKGameCard gameCard)
    {
        List<WELREVIKGameAction> deployActions = GetActions(gameCard);

        if (deployActions != null && deployActions.Count > 0)
        {
            foreach (WELREVIKGameAction deployAction in deployActions)
            {
                deployAction.CancelAction();
            }
        }
    }
    #endregion
}
