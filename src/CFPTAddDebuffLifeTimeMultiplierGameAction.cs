/*
 * Adds the level amount to the owning player's debuff lifetime multiplier at first start, unless
 * it is a lifetime action, and on each update, and subtracts the running total when restored. A
 * second StartAction while started changes nothing, so the total keeps covering every add since
 * the first start.
 */
using UnityEngine;

public class CFPTAddDebuffLifeTimeMultiplierGameAction : CFPTGameAction
{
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
                AddDebuffLifetimeMultiplierToCurrentPlayer();
            }
        }

        base.StartAction();
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        AddDebuffLifetimeMultiplierToCurrentPlayer();
    }

    protected override void RestoreAction()
    {
        base.RestoreAction();

        // Skipped with a warning unless the action is still started; the base finish and cancel
        // paths clear IsStarted only after this runs.
        if (GameCard != null && GameCard.PlayerController != null && IsStarted)
        {
            GameCard.PlayerController.Data.CurrentData.DebuffLifetimeMultiplier -= totalAdded;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to restore debuff lifetime multiplier.", this.GetType().Name));
        }
    }

    protected virtual void AddDebuffLifetimeMultiplierToCurrentPlayer()
    {
        // Apply debuff lifetime multiplier
        if (GameCard != null && GameCard.PlayerController != null)
        {
            float amountToAdd = GetAmount();

            GameCard.PlayerController.Data.CurrentData.DebuffLifetimeMultiplier += amountToAdd;

            // Example: amount 0.5 over a start and three updates sums to 2, the value removed on
            // restore.
            totalAdded += amountToAdd;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to apply debuff lifetime multiplier.", this.GetType().Name));
        }
    }
}
