/*
 * Base for card actions. It holds the card and its level action data and runs a lifecycle of
 * Activate, StartAction, UpdateAction and then FinishAction or CancelAction, raising a static
 * event at start, update, finish and cancel. Subclasses apply effects in StartAction and
 * UpdateAction and undo them in RestoreAction, which the base calls from FinishAction or
 * CancelAction only when the action is started and RestoreOnFinish is set. Amount and restore
 * settings come from the card's level action whose Id matches ActionId, looked up at Activate or
 * on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFPTGameAction : MonoBehaviour
{
    public string ActionId;

    public CFPTActionData ActionData;

    public CFPTCardLevelActionData LevelActionData;

    public CFPTGameCard GameCard;

    public bool IsLifetimeAction;

    /// <summary>
    /// Static, so each subscriber hears every action of every card and must check the instance it
    /// is given.
    /// </summary>
    public static event Action<CFPTGameAction> OnActionStarted;
    public static event Action<CFPTGameAction> OnActionFinished;
    public static event Action<CFPTGameAction> OnActionUpdated;
    public static event Action<CFPTGameAction> OnActionCancelled;

    public bool IsInitialized { get; protected set; }
    public bool IsActivated { get; protected set; }
    public bool IsStarted { get; protected set; }
    public bool IsCancelled { get; protected set; }
    /// <summary>
    /// Derived from the card on each read, so it is null whenever GameCard or its owner is null.
    /// </summary>
    public CFPTPlayerController PlayerController { get { return GameCard != null ? GameCard.PlayerController : null; } }
    protected float FrequencyCounter;
    public float UpdateActionFrequency = 1f;

    public bool ApplyDeployTimePenaltyOnDamage = true;

    /// <summary>
    /// This bool is to check if during the action we should call an specific animation
    /// </summary>
    public bool PlayAnimation = true;

    /// <summary>
    /// Only sets IsInitialized here; the flag ends true whether or not forceInit is passed.
    /// </summary>
    public virtual void Init(bool forceInit = false)
    {
        if(!IsInitialized || forceInit)
        {
            IsInitialized = true;
        }
    }

    public virtual void Activate()
    {
        Activate(true);
    }

    public virtual void Deactivate()
    {
        Activate(false);
    }

    public virtual void StartAction()
    {
        // Set before the event fires, so OnActionStarted listeners already see the action as
        // started.
        IsStarted = true;
        if (OnActionStarted != null)
        {
            OnActionStarted(this);
        }
    }

    public virtual void UpdateAction()
    {
        if(OnActionUpdated != null)
        {
            OnActionUpdated(this);
        }
    }

    public virtual void CancelAction()
    {
        // RestoreAction runs while IsStarted is still true, which restore overrides that check
        // IsStarted depend on.
        if (IsStarted && RestoreOnFinish())
        {
            RestoreAction();
        }

        IsStarted = false;
        IsCancelled = true;

        if (OnActionCancelled != null)
        {
            OnActionCancelled(this);
        }
    }

    public virtual void FinishAction()
    {
        if (IsStarted && RestoreOnFinish())
        {
            RestoreAction();
        }

        IsStarted = false;

        if (OnActionFinished != null)
        {
            OnActionFinished(this);
        }
    }

    protected virtual void RestoreAction() { }

    protected virtual void Activate(bool activate)
    {
        // Reloaded on every activate and deactivate, so it picks up the card's current level data.
        LevelActionData = GetLevelActionData();

        IsActivated = activate;
    }

    public virtual float GetAmount ()
    {
        float amount = 0;

        if (LevelActionData == null)
        {
            LevelActionData = GetLevelActionData();
        }

        if (LevelActionData != null)
        {
            amount = LevelActionData.Amount;
        }
        else
        {
            // With no matching level action, this falls back to the first level action and needs
            // GameCard with a non-empty Actions list.
            amount = GameCard.LevelData.Actions[0].Amount;
        }

        return amount;
    }

    public virtual bool RestoreOnFinish()
    {
        bool restoreOnFinish = false;

        if (LevelActionData == null)
        {
            LevelActionData = GetLevelActionData();
        }

        if (LevelActionData != null)
        {
            restoreOnFinish = LevelActionData.RestoreOnFinish;
        }
        else
        {
            restoreOnFinish = GameCard.LevelData.Actions[0].RestoreOnFinish;
        }

        return restoreOnFinish;
    }

    /// <summary>
    /// Returns the first non-null level action whose Id equals ActionId exactly, case-sensitive, or
    /// null when ActionId is empty or nothing matches.
    /// </summary>
    protected virtual CFPTCardLevelActionData GetLevelActionData()
    {
        CFPTCardLevelActionData result = null;

        if(!string.IsNullOrEmpty(ActionId) && GameCard != null && GameCard.LevelData != null && GameCard.LevelData.Actions != null && GameCard.LevelData.Actions.Count > 0)
        {
            foreach(CFPTCardLevelActionData actionData in GameCard.LevelData.Actions)
            {
                if(actionData != null && !string.IsNullOrEmpty(actionData.Id) && actionData.Id.Equals(ActionId))
                {
                    result = actionData;
                    break;
                }
            }
        }

        return result;
    }

    public List<CFPTPlayerController> GetOpponentPlayers()
    {
        // Stays null when the card has no owner; otherwise it becomes a new list, which may be
        // empty.
        List<CFPTPlayerController> opponentPlayers = null;

        if (GameCard != null && GameCard.PlayerController != null)
        {
            opponentPlayers = new List<CFPTPlayerController>();

            Dictionary<int, CFPTPlayerController> playerControllers = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.PlayerControllers;
            // Opponents are chosen by comparing each dictionary key with the owner's Id cast to
            // int. Example: keys 0 and 1 with owner 0 give the controller under key 1.
            int playerControllerId = (int)GameCard.PlayerController.Id;

            foreach (int id in playerControllers.Keys)
            {
                if (id != playerControllerId)
                {
                    opponentPlayers.Add(playerControllers[id]);
                }
            }
        }

        return opponentPlayers;
    }

    /// <summary>
    /// Get all player creatures already played
    /// </summary>
    /// <returns></returns>
    public List<CFPTGameCard> GetPlayerCreatures()
    {
        List<CFPTGameCard> result = null;

        if (PlayerController != null && PlayerController.Hand != null && PlayerController.Hand.Count > 0)
        {
            List<CFPTGameCard> cards = PlayerController.Hand;
            result = new List<CFPTGameCard>();

            foreach (CFPTGameCard card in cards)
            {
                // Keeps only creature cards in the Played state, and returns null rather than an
                // empty list when the hand is null or empty.
                if(card != null && card.CardData.Category == CFPTCardCategory.Creature && card.State == CFPTGameCardState.Played)
                {
                    result.Add(card);
                }
            }
        }

        return result;
    }
}
