/*
 * Raises the owning player's attack speed multiplier by the level amount at first start, unless it
 * is a lifetime action, and on each update, and tracks the sum so a restore can subtract it. The
 * add and the restore share totalAdded, which Activate and the first StartAction zero; a restart
 * while already started neither resets the total nor adds again.
 */
using UnityEngine;

public class CFPTAddAttackSpeedMultiplierGameAction : CFPTGameAction
{
    /// <summary>
    /// Running sum of multiplier added. Example: with amount 0.2, one start and two updates give
    /// 0.6, and the restore subtracts 0.6.
    /// </summary>
    protected float totalAdded;

    public override void Activate()
    {
        totalAdded = 0f;
        base.Activate();
    }

    public override void StartAction()
    {
        if (!IsStarted)
        {
            totalAdded = 0f;

            // Applied before base.StartAction, so the add happens while IsStarted is still false
            // and before OnActionStarted fires.
            if (!IsLifetimeAction)
            {
                AddAttackSpeedMultiplierToCurrentPlayer();
            }
        }

        base.StartAction();
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        AddAttackSpeedMultiplierToCurrentPlayer();
    }

    protected override void RestoreAction()
    {
        base.RestoreAction();

        // The IsStarted check is true when called from the base, because FinishAction and
        // CancelAction clear IsStarted only after the restore.
        if (GameCard != null && GameCard.PlayerController != null && IsStarted)
        {
            GameCard.PlayerController.Data.CurrentData.AttackSpeedMultiplier -= totalAdded;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to restore attack speed multiplier.", this.GetType().Name));
        }
    }

    protected virtual void AddAttackSpeedMultiplierToCurrentPlayer()
    {
        // Apply speed multiplier
        if (GameCard != null && GameCard.PlayerController != null)
        {
            float amountToAdd = GetAmount();

            GameCard.PlayerController.Data.CurrentData.AttackSpeedMultiplier += amountToAdd;

            totalAdded += amountToAdd;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to apply attack speed multiplier.", this.GetType().Name));
        }
    }
}
