/*
 * Feeds attack cooldown timing to the base cast controller for this card's creature in the scene.
 * LoadControllers finds the creature whose CardId matches the card's, takes its attack controller
 * and copies both time values, using zero when no attack controller is found. UpdateTimes repeats
 * the lookup while no creature has been found, and otherwise reads the two values again.
 */
using UnityEngine;

public class CFPTUICreatureAttackCastController : CFPTUICardAttackCastController
{
    public CFPTGameCreature GameCreature;
    protected CFPTGameCreatureAttackController AttackController;

    #region Base overrides

    protected override void LoadControllers()
    {
        base.LoadControllers();

        GameCreature = GetThisCardCreature();
        if (GameCreature != null && GameCreature.Controller != null)
            AttackController = GameCreature.Controller.AttackController;

        if (AttackController != null)
        {
            timeBetweenAttacks = AttackController.TimeBetweenAttacks;
            timeFromLastAttack = AttackController.TimeFromLastAttack;
        }
        else
        {
            // With no attack controller, both times are zero.
            timeBetweenAttacks = 0;
            timeFromLastAttack = 0;
        }
    }

    protected override void UpdateTimes()
    {
        // Until a matching creature exists in the scene, each UpdateTimes call repeats the full
        // scene search.
        if (GameCreature == null)
            LoadControllers();
        else if (AttackController != null)
        {
            timeBetweenAttacks = AttackController.TimeBetweenAttacks;
            timeFromLastAttack = AttackController.TimeFromLastAttack;
        }
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Returns the first scene creature whose CardId equals this card's CardId. Returns null if the
    /// card is missing, is not a creature, has an empty id, or has no match.
    /// </summary>
    protected virtual CFPTGameCreature GetThisCardCreature()
    {
        CFPTGameCreature lReturnCreature = null;
        if (GameCard != null && GameCard.CardData != null && GameCard.CardData.Category == CFPTCardCategory.Creature
            && !string.IsNullOrEmpty(GameCard.CardId))
        {
            var lCreatures = Singleton<CFPTCreatureManagerImpl>.Instance.GetGameCreaturesFromScene();
            if (lCreatures != null && lCreatures.Count > 0)
            {
                foreach (var lCreature in lCreatures)
                {
                    if (lCreature != null && !string.IsNullOrEmpty(lCreature.CardId) && GameCard.CardId.Equals(lCreature.CardId))
                    {
                        lReturnCreature = lCreature;
                        break;
                    }
                }
            }
        }
        return lReturnCreature;
    }
    #endregion
}
