using UnityEngine;

/// <summary>
/// Adds armor to the owner of the card, once at start or on every update for lifetime actions, and
/// takes back the running total on restore.
/// </summary>
public class CFPTAddArmorGameAction : CFPTGameAction
{
    protected float totalAdded;

    public override void Activate()
    {
        base.Activate();
    }

    public override void StartAction()
    {
        // Reset only on the first start and before base.StartAction, so a repeated start keeps
        // the record of armor already given and a later restore takes back all of it.
        if (!IsStarted)
        {
            totalAdded = 0;
        }

        base.StartAction();

        if (!IsLifetimeAction)
        {
            AddArmorToCurrentPlayer();
        }
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        AddArmorToCurrentPlayer();
    }

    protected override void RestoreAction()
    {
        base.RestoreAction();

        // Apply armor
        if (GameCard != null && GameCard.PlayerController != null)
        {
            // Undoes the sum of every application, not only the last one. Example: three updates
            // of 5 add 15 and restore applies -15.
            GameCard.PlayerController.ApplyArmor(-totalAdded);
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to restore armor.", this.GetType().Name));
        }
    }

    protected virtual void AddArmorToCurrentPlayer()
    {
        // Apply armor
        if (GameCard != null && GameCard.PlayerController != null)
        {
            float amountToAdd = GetAmount();
            GameCard.PlayerController.ApplyArmor(amountToAdd);
            // Only amounts that were actually applied are counted, so when no player was found
            // there is nothing to undo.
            totalAdded += amountToAdd;
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to apply armor.", this.GetType().Name));
        }
    }
}
