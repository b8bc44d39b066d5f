/*
 * Supplies the creature's current target and whether that target is within attack range. The
 * target comes from the game card's GetTargetGO. A target that is a player who is no longer alive
 * or has no health left is replaced by null, so callers treat it as no target.
 */
using UnityEngine;

public class CFPTGameCreatureTargetSelectorController : Controller
{
    public CFPTGameCreature Creature;

    public virtual GameObject GetCurrentTarget()
    {
        GameObject target = null;
        if (Creature != null && Creature.GameCard != null)
        {
            target = Creature.GameCard.GetTargetGO(Creature.gameObject);

            if (target != null)
            {
                var playerController = target.GetComponent<CFPTPlayerController>();
                if (playerController != null)
                {
                    // Only targets carrying a CFPTPlayerController are checked; other target
                    // objects pass through as they are.
                    if (!playerController.IsAlive || ((playerController.Data != null && playerController.Data.CurrentData != null && playerController.Data.CurrentData.Health <= 0)))
                    {
                        target = null;
                    }
                }
            }
        }
        return target;
    }

    public virtual bool IsTargetOnRange()
    {
        bool result = false;
        if (Creature != null && Creature.CreatureData != null) {
            var attackRange = Creature.CreatureData.AttackRange;
            var target = GetCurrentTarget();
            if (target != null)
            {
                var dist = Vector3.Distance(Creature.transform.position, target.transform.position);
                // A range of zero or below counts as unlimited, as with the default -1. A range of
                // 2 with the target 2.5 units away (center to center) gives false, so movement
                // continues.
                result = attackRange <= 0 || attackRange >= dist;
            }
        }
        else{
            // Missing creature or creature data logs a warning and reports not in range.
            Debug.LogWarning ("[" + GetType().Name + "] Unable to get creature or creature data. Creature: " + Creature);
        }
        return result;
    }
}
