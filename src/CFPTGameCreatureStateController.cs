/*
 * Plays the creature's Damaged animation when damage is applied to its own game card. It
 * subscribes to the damage event on bind and unsubscribes on unbind; the other overrides only call
 * the base class.
 */
using UnityEngine;


public class CFPTGameCreatureStateController : Controller {

    public CFPTGameCreature Creature;

	protected override void LoadData () {
		base.LoadData ();
	}

	protected override void LoadControllers () {
		base.LoadControllers ();
	}

	protected override void InitControllers () {
		base.InitControllers ();
	}

	protected override void BindEvents()
    {
        base.BindEvents();
        CFPTGameCard.OnDamageApplied += CFPTGameCard_OnDamageApplied;
    }

    protected override void UnBindEvents()
    {
        CFPTGameCard.OnDamageApplied -= CFPTGameCard_OnDamageApplied;
        base.UnBindEvents();
    }


    protected void CFPTGameCard_OnDamageApplied(CFPTGameCard gameCard, float damageApplied)
    {
        // Only a deployed card that still has health above zero plays Damaged; a hit that takes
        // health to zero or below plays nothing here.
        if (Creature != null && Creature.GameCard != null && gameCard != null && Creature.GameCard.Equals(gameCard) && gameCard.State == CFPTGameCardState.Deployed && gameCard.CurrentHealth > 0f)
        {
            Creature.PlayAnimation(Creature.CreatureData.AnimationData.Damaged);
        }
    }
}
