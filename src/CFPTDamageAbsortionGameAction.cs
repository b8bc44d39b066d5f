/*
 * Adds the level amount to the owning player's DamageAbsortion value at start, unless it is a
 * lifetime action, and on each update, and subtracts the running total on restore. Activate zeroes
 * the total, and so does every StartAction after the base start, so a restore only takes back
 * additions since the latest start.
 */
using UnityEngine;

public class CFPTDamageAbsortionGameAction : CFPTGameAction
{
    protected float totalAdded;

    public override void Activate()
    {
        totalAdded = 0f;
        base.Activate();
    }

    public override void StartAction()
    {
        base.StartAction();

        totalAdded = 0;

        if (!IsLifetimeAction)
        {
            AddDamageAbsortionToCurrentPlayer();
        }
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        AddDamageAbsortionToCurrentPlayer();
    }

    protected override void RestoreAction()
    {
        base.RestoreAction();

        // Restore damage absortion
        if (GameCard != null && GameCard.PlayerController != null)
        {
            GameCard.PlayerController.Data.CurrentData.DamageAbsortion -= totalAdded;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to restore damage absortion.", this.GetType().Name));
        }
    }

    protected virtual void AddDamageAbsortionToCurrentPlayer()
    {
        // Apply damage absortion
        if (GameCard != null && GameCard.PlayerController != null)
        {
            float amountToAdd = GetAmount();
            GameCard.PlayerController.Data.CurrentData.DamageAbsortion += amountToAdd;
            // Example: amount 5 at start plus one update gives 10, which the restore subtracts.
            totalAdded += amountToAdd;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to apply damage absortion.", this.GetType().Name));
        }
    }
}
