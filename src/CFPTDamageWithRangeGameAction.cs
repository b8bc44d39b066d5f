using UnityEngine;

/// <summary>
/// For creature cards, damage lands only while the creature's target selector reports a target in
/// range. Spells use plain damage.
/// </summary>
public class CFPTDamageWithRangeGameAction : CFPTDamageGameAction
{
    protected override void ApplyDamageToAllOpponents(float deltaTime = 1)
    {
        bool appliedTowerDamage = false;

        if (GameCard != null && GameCard.CardData != null && GameCard.CardData.Category == CFPTCardCategory.Creature)
        {
            CFPTGameCreature creature = Singleton<CFPTCreatureManagerImpl>.Instance.GetGameCreatureFromScene(GameCard.CardId);

            if (creature != null && creature.Controller != null && creature.Controller.AttackController != null && 
                creature.Controller.AttackController.TargetSelectorController != null && creature.Controller.AttackController.TargetSelectorController.IsTargetOnRange())
            {
                // If the creature can attack base (by having the capacity of doing so or because there is no creatures in the range) his attack must do damage
                base.ApplyDamageToAllOpponents(deltaTime);
            }

            // Set for every creature card even when nothing was in range, so a creature out of
            // range never falls back to plain damage.
            appliedTowerDamage = true;            
        }

        // If I haven't apply damage to base (probable because the card is a spell), we let the base class apply regular damage.
        if(!appliedTowerDamage)
        {
            base.ApplyDamageToAllOpponents(deltaTime);
        }
    }
}
