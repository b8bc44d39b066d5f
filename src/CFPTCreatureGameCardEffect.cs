using UnityEngine;

/// <summary>
/// Clase CFPTCreatureGameCardEffect. Controla los efectos de las cartas de tipo Criatura.
/// </summary>
public class CFPTCreatureGameCardEffect : CFPTGameCardEffect
{
    /// <summary>
    /// Carta en juego de tipo criatura.
    /// </summary>
    public CFPTGameCreature Creature;

    /// <summary>
    /// Constructor por defecto de CFPTCreatureGameCardEffect.
    /// </summary>
    public CFPTCreatureGameCardEffect()
    {

    }

    /// <summary>
    /// Liga los envetos necesarios para la ejecución correcta de la carta.
    /// </summary>
    protected override void BindEvents()
    {
        // The base subscriptions come first, so card events are still handled next to the creature
        // events.
        base.BindEvents();

        // These are static events that every creature raises, so each handler compares the
        // creature with its own Creature.
        CFPTGameCreature.OnLifetimeActions += CFPTGameCreature_OnLifetimeActions;
        CFPTGameCreature.OnAttackActions += CFPTGameCreature_OnAttackActions;
    }

    /// <summary>
    /// Desliga los eventos del efecto.
    /// </summary>
    protected override void UnBindEvents()
    {
        // Unsubscribing mirrors BindEvents, so disabling the component leaves no handler on the
        // static events.
        CFPTGameCreature.OnLifetimeActions -= CFPTGameCreature_OnLifetimeActions;
        CFPTGameCreature.OnAttackActions -= CFPTGameCreature_OnAttackActions;

        // Base unbinding runs last, reversing the order used in BindEvents.
        base.UnBindEvents();
    }

    /// <summary>
    /// Pivots come from the creature itself, not from the player's character as in the base class.
    /// </summary>
    protected override CFPTActorPivotConfig GetThisActorPivotConfig()
    {
        // Returns null when there is no Creature, and then Self-spawned phases get no pivot.
        return (Creature != null ? Creature.gameObject.GetComponent<CFPTActorPivotConfig>() : null);
    }

    /// <summary>
    /// Carga los datos del efecto y lo ejecuta.
    /// </summary>
    protected override void InitActions(bool forceInit)
    {
        // Loading the data resets the state first, so Play starts from IsPlaying false.
        base.InitActions(forceInit);

        // Creature effects start playing as soon as they are initialized, without waiting for the
        // played event.
        Play();
    }

    /// <summary>
    /// Acciones del efecto al actualizar el ciclo de vida de la criatura.
    /// </summary>
    protected virtual void UpdatedActions()
    {
        // Forced, because the Update phase repeats for the same creature and would otherwise be
        // rejected as the same phase or as a step backwards.
        ChangePhase(CFPTGameCardEffectPhaseId.Update, true, true);
    }

    /// <summary>
    /// Acciones del efecto al atacar de la criatura.
    /// </summary>
    protected virtual void AttackActions()
    {
        // Forced for the same reason: each attack starts the Attack phase again.
        ChangePhase(CFPTGameCardEffectPhaseId.Attack, true, true);
    }

    /// <summary>
    /// Callback llamado al realizar el ciclo de vida de una criatura.
    /// </summary>
    protected virtual void CFPTGameCreature_OnLifetimeActions(CFPTGameCreature creature)
    {
        // Filters the static event down to this effect's own creature.
        if (creature != null && Creature != null && creature.Equals(Creature))
        {
            // Runs every time the creature's lifetime actions fire.
            UpdatedActions();
        }
    }

    /// <summary>
    /// Callback llamado al efecturar un ataque con una criatura.
    /// </summary>
    protected virtual void CFPTGameCreature_OnAttackActions(CFPTGameCreature creature)
    {
        // Attacks by other creatures are ignored.
        if (creature != null && Creature != null && creature.Equals(Creature))
        {
            // Starts the Attack phase for each matching attack.
            AttackActions();
        }
    }
}
