/*
 * Raises the owning player's mana regen rate by the level amount at start, unless it is a lifetime
 * action, and on every update, and subtracts the accumulated total on restore. The rate is changed
 * directly on the player's current data rather than through a player method, and the total is
 * zeroed on every StartAction.
 */
using UnityEngine;

public class CFPTAddManaRegenGameAction : CFPTGameAction
{
    protected bool AlreadyAdded;
    protected float totalAdded;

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
            AddManaRateToCurrentPlayer();
        }
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        AddManaRateToCurrentPlayer();
    }

    protected override void RestoreAction()
    {
        base.RestoreAction();

        if(GameCard != null && GameCard.PlayerController != null)
        {
            // Subtracts only what this action added, so changes from other sources stay in the
            // rate.
            GameCard.PlayerController.Data.CurrentData.ManaRegenRate -= totalAdded;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to restore mana regen.", this.GetType().Name));
        }
    }

    protected virtual void AddManaRateToCurrentPlayer()
    {
        // Apply mana regen rate
        if (GameCard != null && GameCard.PlayerController != null)
        {
            float amountToAdd = GetAmount();

            GameCard.PlayerController.Data.CurrentData.ManaRegenRate += amountToAdd;

            totalAdded += amountToAdd;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to apply mana regen.", this.GetType().Name));
        }
    }
}
