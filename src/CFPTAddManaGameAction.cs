/*
 * Grants the owning player mana through ApplyMana at start, unless it is a lifetime action, and on
 * every update, summing the amounts so a restore can apply the negative total. Each StartAction
 * zeroes the sum after the base start. The base calls the restore from FinishAction or
 * CancelAction only when the action is started and RestoreOnFinish is set.
 */
using UnityEngine;

public class CFPTAddManaGameAction : CFPTGameAction
{
    protected float totalAdded;
    protected bool AlreadyAdded;

    public override void Activate()
    {
        base.Activate();
    }

    public override void StartAction()
    {
        base.StartAction();

        totalAdded = 0f;

        if (!IsLifetimeAction)
        {
            AddManaToCurrentPlayer();
        }
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        AddManaToCurrentPlayer();
    }

    protected override void RestoreAction()
    {
        base.RestoreAction();

        // Apply mana
        if (GameCard != null && GameCard.PlayerController != null)
        {
            GameCard.PlayerController.ApplyMana(-totalAdded);
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to restore mana.", this.GetType().Name));
        }
    }

    protected virtual void AddManaToCurrentPlayer()
    {
        // Apply mana
        if (GameCard != null && GameCard.PlayerController != null)
        {
            float amountToAdd = GetAmount();
            GameCard.PlayerController.ApplyMana(amountToAdd);
            // Example: amount 2 added at start and once on each of three updates gives 8, and the
            // restore applies -8.
            totalAdded += amountToAdd;            
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to apply mana.", this.GetType().Name));
        }
    }
}
