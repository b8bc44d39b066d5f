/*
 * Absorb action that counts absorbed hits on its card owner's behalf and finishes once the amount
 * read from GetAmount at start is used up. It listens to damage absorption from Activate on and
 * stops listening in FinishAction.
 */
using UnityEngine;

public class CFPTAbsorbSpellGameAction : CFPTGameAction
{
    protected float currentAmount;

    public override void Activate()
    {
        base.Activate();

        CFPTPlayerController.OnDamageAbsorbed += CFPTPlayerController_OnDamageAbsorbed;
    }

    public override void StartAction()
    {
        base.StartAction();

        currentAmount = GetAmount();
    }
    
    public override void FinishAction()
    {
        CFPTPlayerController.OnDamageAbsorbed -= CFPTPlayerController_OnDamageAbsorbed;
        
        base.FinishAction();
    }

    protected void CFPTPlayerController_OnDamageAbsorbed(CFPTPlayerController playerController, CFPTGameAction gameAction, float damageAbsorbed)
    {
        if (playerController != null && PlayerController != null && PlayerController.Id == playerController.Id
            && IsStarted && !IsCancelled && currentAmount > 0)
        {
            // Each absorption event costs one unit, whatever damageAbsorbed is; e.g. an amount of
            // 3 finishes the action on the third absorbed hit of the owner.
            currentAmount--;

            if (currentAmount <= 0)
            {
                FinishAction();
            }
        }
    }
}
