/*
 * Adds the level amount to the owning player's attack extra points when started and on every
 * update, and keeps a running total that a restore subtracts. StartAction applies the amount once,
 * before the base marks the action started, unless it is a lifetime action; later starts add
 * nothing. The base FinishAction or CancelAction calls RestoreAction only when RestoreOnFinish is
 * set.
 */
using UnityEngine;

public class CFPTAddAttackExtraPointsGameAction : CFPTGameAction
{
    /// <summary>
    /// Sum of all amounts added since the first start; the restore subtracts exactly this.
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
            totalAdded = 0;

            if (!IsLifetimeAction)
            {
                AddAttackExtraPointsToCurrentPlayer();
            }
        }

        base.StartAction();
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        AddAttackExtraPointsToCurrentPlayer();
    }

    protected override void RestoreAction()
    {
        base.RestoreAction();

        // Restore attack extra points
        if (GameCard != null && GameCard.PlayerController != null)
        {
            GameCard.PlayerController.Data.CurrentData.AttackExtraPoints -= totalAdded;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to restore attack extra points.", this.GetType().Name));
        }
    }

    protected virtual void AddAttackExtraPointsToCurrentPlayer()
    {
        // Apply attack extra points
        if (GameCard != null && GameCard.PlayerController != null)
        {
            float amountToAdd = GetAmount();
            GameCard.PlayerController.Data.CurrentData.AttackExtraPoints += amountToAdd;
            totalAdded += amountToAdd;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to apply attack extra points.", this.GetType().Name));
        }
    }
}
