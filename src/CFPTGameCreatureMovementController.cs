/*
 * Turns the creature each frame toward the target supplied by the target selector. While that
 * target is out of attack range, it also moves the creature toward it at MoveSpeed, starting the
 * Move animation once when movement begins. Work happens only while the controller is initialized
 * and activated and the current game mode is running. LoadControllers finds a selector among the
 * children if none is assigned, and InitControllers initializes that selector. The controller
 * deactivates itself when the destroyed-card event names the creature's own card.
 */
using UnityEngine;

public class CFPTGameCreatureMovementController : Controller {

    public CFPTGameCreature Creature;
    public CFPTGameCreatureTargetSelectorController TargetSelectorController;

    public bool IsMoving
    {
        get;
        protected set;
    }

    /// <summary>
    /// Paused only when a game mode exists and has not started; with no current game mode, movement
    /// is not paused.
    /// </summary>
    public bool IsPaused
    {
        get => Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode != null && !Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted;
    }

    protected override void BindEvents(){
        base.BindEvents();
        CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
    }

    protected override void UnBindEvents() {
        CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;
        base.UnBindEvents();
    }

    protected override void LoadData() {
        base.LoadData();
    }

    protected override void LoadControllers() {
        base.LoadControllers();
        if(TargetSelectorController == null){
            var targetSelectorControllers = GetComponentsInChildren<CFPTGameCreatureTargetSelectorController>(true);
            if (targetSelectorControllers != null && targetSelectorControllers.Length > 0)
            {
                TargetSelectorController = targetSelectorControllers[0];
            }
        }
        // Starting with IsMoving false means the first out-of-range frame fires the Move
        // animation.
        IsMoving = false;
    }

    protected override void InitControllers() {
        base.InitControllers();
        if(TargetSelectorController != null){
            TargetSelectorController.Init(true);
        }
        Reset();
    }

    protected void Update(){
        if(IsInitialized && IsActivated && !IsPaused){
            var deltaTime = Time.deltaTime;
            LookAtTarget(deltaTime);

            // With no current target this is false, so the moving branch runs, the Move animation
            // fires, and MoveToTarget leaves the position unchanged.
            var attackTargetable = IsTargetOnRange();
            if(!attackTargetable) {
                // The Move trigger fires only on the change from stopped to moving, not on every
                // frame.
                if (!IsMoving) {
                    Creature.PlayAnimation(Creature.CreatureData.AnimationData.Move);
                }
                IsMoving = true;
                MoveToTarget (deltaTime);
            }
            else {
                // Being in range only clears IsMoving; this controller plays no idle or attack
                // animation.
                IsMoving = false;
            }
        }
    }

    protected virtual bool IsTargetOnRange(){
        return TargetSelectorController != null && TargetSelectorController.IsTargetOnRange();
    }

    protected virtual void LookAtTarget(float deltaTime)
    {
        if(TargetSelectorController != null && Creature != null && Creature.CreatureData != null){
            var target = TargetSelectorController.GetCurrentTarget();
            if(target != null){
                // With a positive RotateSpeed, the turn is smoothed: Slerp moves the fraction
                // RotateSpeed*deltaTime of the remaining angle each frame. At RotateSpeed 1 and 60
                // fps that is about 1/60 per frame, so it eases in rather than turning at a fixed
                // rate.
                if(Creature.CreatureData.RotateSpeed > 0f){
                    var newRotation = Quaternion.LookRotation(target.transform.position - Creature.transform.position);
                    transform.rotation = Quaternion.Slerp(Creature.transform.rotation, newRotation, Creature.CreatureData.RotateSpeed * deltaTime);
                }
                else {
                    // A RotateSpeed of zero or below snaps to face the target at once.
                    Creature.transform.LookAt(target.transform.position);
                }
            }
        }
    }

    protected virtual void MoveToTarget(float deltaTime)
    {
        if(TargetSelectorController != null){
            var target = TargetSelectorController.GetCurrentTarget();
            if(target != null){
                // The direction is normalized so speed does not depend on distance. At the default
                // MoveSpeed of 1 and 60 fps, the creature moves about 0.017 units per frame.
                var dir = (target.transform.position - Creature.transform.position).normalized;
                var amount = deltaTime * Creature.CreatureData.MoveSpeed;
                Creature.transform.position += (dir * amount);
            }
        }        
    }

    protected virtual void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption)
    {
        // Reacts only when the destroyed card is this creature's own card, compared with Equals.
        if(gameCard != null && Creature != null && Creature.GameCard != null && Creature.GameCard.Equals(gameCard)){
            Activate(false);
        }
    }

}
