/*
 * Adds the level amount to the owning player's mana cost multiplier at first start, unless it is a
 * lifetime action, and on each update, and subtracts the accumulated total on restore. Activate
 * and the first StartAction zero the total. Only a restore driven by the base finish or cancel
 * path, where IsStarted is still true, removes it.
 */
using UnityEngine;

public class CFPTAddCostMultiplierGameAction : CFPTGameAction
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
                AddCostMultiplierToCurrentPlayer();
            }
        }

        base.StartAction();
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        AddCostMultiplierToCurrentPlayer();
    }

    protected override void RestoreAction()
    {
        base.RestoreAction();

        // The restore needs IsStarted, which the base keeps true until after RestoreAction
        // returns; a call on a stopped action only logs.
        if(GameCard != null && GameCard.PlayerController != null && IsStarted)
        {
            GameCard.PlayerController.Data.CurrentData.ManaCostMultiplier -= totalAdded;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to restore mana cost multiplier.", this.GetType().Name));
        }
    }

    protected virtual void AddCostMultiplierToCurrentPlayer()
    {
        // Apply cost multiplier
        if (GameCard != null && GameCard.PlayerController != null)
        {
            float amountToAdd = GetAmount();

            GameCard.PlayerController.Data.CurrentData.ManaCostMultiplier += amountToAdd;

            totalAdded += amountToAdd;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to apply mana cost multiplier.", this.GetType().Name));
        }
    }
}
