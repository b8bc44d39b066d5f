using UnityEngine;

/// <summary>
/// Game Creature Attack Controller, it just activates and checks
/// if can attack a target, not manage the target at all.
/// </summary>
public class CFPTGameCreatureAttackController : Controller {

    #region Members

    // The game creature.
    public CFPTGameCreature Creature;

    // The target selector controller.
    public CFPTGameCreatureTargetSelectorController TargetSelectorController;

    // Sound Event.
    public string SoundEvent;

    // True if has launched the attack animation.
    protected bool AttackAnimationLaunched;

    // The attack animation anticipation seconds
    // (must be the time between attack and hit
    // its target).
    public float AttackAnimationAnticipation = 0.3f;

    // True to start attack on target arrive.
    public bool AttackOnArriveToTarget = true;

    // Time between attacks.
    public float TimeBetweenAttacks { get; protected set; }

    // Time from last attack.
    public float TimeFromLastAttack { get; protected set; }

    // True if is paused.
    public bool IsPaused {
        get {
            // Paused means a game mode exists that has not started; with no game mode it is not
            // paused.
            return Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode ?
                !Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted : false;
        }
    }

    #endregion

    #region Methods

    // Bind events.
    protected override void BindEvents() {
        base.BindEvents();
        // Destroyed events deactivate the attack loop so a dead creature stops attacking during
        // its death delay.
        CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
    }

    // UnBind events.
    protected override void UnBindEvents() {
        CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;
        base.UnBindEvents();
    }

    // LoadData.
    protected override void LoadData() {
        base.LoadData();
    }

    // Load controllers.
    protected override void LoadControllers() {
        base.LoadControllers();

        // Not specified, get it from children.
        if (TargetSelectorController == null) {
            CFPTGameCreatureTargetSelectorController[] targetSelectorControllers = GetComponentsInChildren<CFPTGameCreatureTargetSelectorController>(true);
            if (targetSelectorControllers != null && targetSelectorControllers.Length > 0) {
                TargetSelectorController = targetSelectorControllers[0];
            }
        }

        // The max value marks that no target has been reached yet; the first update in range turns
        // it into a start time.
        TimeFromLastAttack = float.MaxValue;
    }

    // Init controllers.
    protected override void InitControllers() {
        base.InitControllers();

        if (TargetSelectorController != null) {
            TargetSelectorController.Creature = Creature;
            TargetSelectorController.Init(true);
        }

        // Reset.
        Reset();
    }

    // Update.
    protected void Update() {
        if (IsInitialized && IsActivated && !IsPaused) {
            if (IsTargetOnRange()) {
                // Update times.
                UpdateTimeBetweenAttacks();

                // A time of zero means the card never attacks while in range.
                if (TimeBetweenAttacks > 0) {
                    if (TimeFromLastAttack < TimeBetweenAttacks) {
                        // Add the deltaTime to the timeFromLastAttack accumulator.
                        TimeFromLastAttack += Time.deltaTime;

                        // Check if the attack animation must be launched.
                        if (!AttackAnimationLaunched && AttackAnimationAnticipation > 0 && (TimeFromLastAttack + AttackAnimationAnticipation) >= TimeBetweenAttacks) {
                            StartAttackAnimation();
                        }
                    } else {
                        // Remove the TimeBetweenAttacks to
                        // the timeFromLastAttack.
                        TimeFromLastAttack -= TimeBetweenAttacks;

                        // Start attack animation if don't exists yet.
                        if (!AttackAnimationLaunched) {
                            StartAttackAnimation();
                        }

                        Attack();
                    }
                }
            } else {
                // Infinite, do attack animation on arrive to target.
                TimeFromLastAttack = float.MaxValue;
            }
        }
    }

    // Reset.
    public override void Reset() {
        // Reset sets the timer to 0, not to the max value, so right after init the first attack
        // waits a full interval.
        TimeBetweenAttacks = 0;
        TimeFromLastAttack = 0;
    }

    // Activate actions.
    protected override void ActivateActions(bool activate) {
        base.ActivateActions(activate);

        if (TargetSelectorController != null) {
            TargetSelectorController.Activate(IsActivated);
        }
    }

    // True if the target is on range.
    public virtual bool IsTargetOnRange() {
        return TargetSelectorController != null && TargetSelectorController.IsTargetOnRange();
    }

    // Update time between attacks.
    protected virtual void UpdateTimeBetweenAttacks() {
        if (Creature != null && Creature.GameCard != null && Creature.GameCard.LevelData != null) {
            // Update only if card has defined attack time.
            if (Creature.GameCard.TimeBetweenAttacks > 0) {
                TimeBetweenAttacks = Creature.GameCard.TimeBetweenAttacks;
            }
            // No attack time defined.
            else {
                TimeBetweenAttacks = 0;
            }
        } else {
            // Default one time per round.
            TimeBetweenAttacks = 1;
        }

        // Check if works with TimeBetweenAttacks infinite.
        if (TimeFromLastAttack == float.MaxValue) {
            // Start attack animation when arrive.
            if (!AttackOnArriveToTarget && Creature != null && Creature.CreatureData != null && Creature.CreatureData.AnimationData != null) {
                Creature.PlayAnimation(Creature.CreatureData.AnimationData.Idle);
            }

            // On arrival the timer is put just before the attack. With 2 seconds and 0.3
            // anticipation it becomes 1.7, so the animation starts at once and the hit comes 0.3
            // seconds later. Otherwise a full interval is waited.
            TimeFromLastAttack = AttackOnArriveToTarget ? TimeBetweenAttacks - AttackAnimationAnticipation : 0;

            if (TimeFromLastAttack < 0) {
                // Anticipation longer than the interval would give a negative time, so it is
                // clamped to 0.
                TimeFromLastAttack = 0f;
            }
        }
    }

    // Attack the index target.
    protected virtual void Attack() {
        // Do attack actions.
        DoAttackActions();

        // Turn off the launched flag.
        AttackAnimationLaunched = false;
    }

    // Do the attack actions.
    protected virtual void DoAttackActions() {
        if (Creature != null && Creature.GameCard != null) {
            Creature.GameCard.Attack();
        }
    }

    // Start the creature attack animation,
    // animation that must be activated in the animator because
    // AttackController maybe apply attack before reach the last frame
    // of attach animation.
    protected virtual void StartAttackAnimation() {
        // The flag is set even without animation data, so the attack does not try again every
        // frame.
        AttackAnimationLaunched = true;

        if (Creature != null && Creature.CreatureData != null && Creature.CreatureData.AnimationData != null) {

            if (!string.IsNullOrEmpty(SoundEvent)) {
                Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent(SoundEvent, gameObject);
            }

            Creature.PlayAnimation(Creature.CreatureData.AnimationData.Attack);
        }
    }

    // Invoked when a game card has been destroyed, used to deactivate
    // creature effects.
    protected virtual void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption) {
        // Only this creature's card deactivates the controller; any owner of that card instance
        // counts.
        if (gameCard != null && Creature != null && Creature.GameCard != null && Creature.GameCard.Equals(gameCard)) {
            Activate(false);
        }
    }

    #endregion
}
