/*
 * Gives the owning player health through ApplyHealth at start, unless it is a lifetime action, and
 * on each update, then takes back the summed amount by applying its negative on restore. Every
 * StartAction call zeroes the total after the base start, so only additions since the most recent
 * start are taken back.
 */
using UnityEngine;

public class CFPTAddHealthGameAction : CFPTGameAction
{
    protected float totalAdded;

    public override void Activate()
    {
        base.Activate();
    }

    public override void StartAction()
    {
        base.StartAction();

        totalAdded = 0;

        if (!IsLifetimeAction)
        {
            AddHealthToCurrentPlayer();
        }
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        AddHealthToCurrentPlayer();
    }

    protected override void RestoreAction()
    {
        base.RestoreAction();

        // Apply health
        if (GameCard != null && GameCard.PlayerController != null)
        {
            GameCard.PlayerController.ApplyHealth(-totalAdded);
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to restore health.", this.GetType().Name));
        }
    }

    protected virtual void AddHealthToCurrentPlayer()
    {
        // Apply health
        if (GameCard != null && GameCard.PlayerController != null)
        {            
            float amountToAdd = GetAmount();
            GameCard.PlayerController.ApplyHealth(amountToAdd);
            // Example: amount 10 at start and two updates sums to 30, and the restore applies -30.
            totalAdded += amountToAdd;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to apply health.", this.GetType().Name));
        }
    }
}
