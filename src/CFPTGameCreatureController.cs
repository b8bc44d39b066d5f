/// <summary>
/// Game Creature Controller.
/// </summary>
public class CFPTGameCreatureController : Controller {

    #region Members

    // The game creature.
    public CFPTGameCreature Creature;

    // State controller.
    public CFPTGameCreatureStateController StateController;

    // Movement controller.
    public CFPTGameCreatureMovementController MovementController;

    // Attack controller.
    public CFPTGameCreatureAttackController AttackController;

    #endregion

    #region Methods

    // LoadData.
    protected override void LoadData() {
        base.LoadData();
    }

    // Load controllers.
    protected override void LoadControllers() {
        base.LoadControllers();

        // Not specified, get it from children.
        if (StateController == null) {
            // Searches inactive children too, so a sub-controller on a disabled child object is
            // still found; when several match, the first in hierarchy order is kept.
            CFPTGameCreatureStateController[] stateControllers = GetComponentsInChildren<CFPTGameCreatureStateController>(true);
            if (stateControllers != null && stateControllers.Length > 0) {
                StateController = stateControllers[0];
            }
        }

        // Not specified, get it from children.
        if (MovementController == null) {
            CFPTGameCreatureMovementController[] movementControllers = GetComponentsInChildren<CFPTGameCreatureMovementController>(true);
            if (movementControllers != null && movementControllers.Length > 0) {
                MovementController = movementControllers[0];
            }
        }

        // Not specified, get it from children.
        if (AttackController == null) {
            // A reference assigned in the inspector is left untouched; only a missing one is
            // filled from the children.
            CFPTGameCreatureAttackController[] attackControllers = GetComponentsInChildren<CFPTGameCreatureAttackController>(true);
            if (attackControllers != null && attackControllers.Length > 0) {
                AttackController = attackControllers[0];
            }
        }
    }

    // Init controllers.
    protected override void InitControllers() {
        base.InitControllers();

        // Creature must be assigned before Init, because the sub-controllers use it during setup:
        // the attack controller hands it to its target selector and later reads Creature.GameCard
        // for its attack interval.
        if (StateController != null) {
            StateController.Creature = Creature;
            StateController.Init(true);
        }

        if (MovementController != null) {
            MovementController.Creature = Creature;
            MovementController.Init(true);
        }

        if (AttackController != null) {
            AttackController.Creature = Creature;
            AttackController.Init(true);
        }
    }

    // Activate actions.
    protected override void ActivateActions(bool activated) {
        // Base activation runs first, and each child then gets IsActivated as it stands after that
        // call, not the raw argument. CFPTGameCreature.DeployActions calls Activate(true) on this
        // controller when its card is deployed.
        base.ActivateActions(activated);

        if (StateController != null) {
            StateController.Activate(IsActivated);
        }

        if (MovementController != null) {
            MovementController.Activate(IsActivated);
        }

        // The attack controller also calls Activate(false) on itself when its creature's card is
        // destroyed, without waiting for this call.
        if (AttackController != null) {
            AttackController.Activate(IsActivated);
        }
    }

    #endregion
}
