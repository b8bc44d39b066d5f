using System;
using System.Collections;
using System.Collections.Generic;
using Jacovone;
using UnityEngine;

/// <summary>
/// Game Creature.
/// </summary>
public class CFPTGameCreature : MonoBehaviour {

    #region Members

    // The creature card we want mirror.
    public string CardId;

    // Game card.
    public CFPTGameCard GameCard;

    // The creature data.
    public CFPTCreatureData CreatureData;

    // The creature controller.
    public CFPTGameCreatureController Controller;

    // Effects controller.
    public CFPTGameCardEffectsController EffectsController;

    // Actions Effects.
    public CFPTGameActionsEffectsController ActionsEffectsController;

    // Guard the attack path.
    public GameObject AttackPath;

    // The animatior.
    public Animator Animator;

    // Path info.
    private CFPTGameCreaturePathInfo pathInfo;

    #endregion

    #region Properties

    // True if initialized.
    public bool IsInitialized { get; protected set; }

    // True if deployed.
    public bool IsDeployed { get; protected set; }

    // True if predeployed.
    public bool IsPredeployed { get; protected set; }

    // True if alive.
    public bool IsAlive { get; protected set; }

    #endregion

    #region Events

    // On lifetime actions event.
    public static event Action<CFPTGameCreature> OnLifetimeActions;

    // On attack actions event.
    public static event Action<CFPTGameCreature> OnAttackActions;

    #endregion

    #region Methods

    // Initialize.
    public virtual void Init(bool forceInit = false) {
        // Repeated calls do nothing unless forced; copies of the cached template are always forced
        // by the instancer.
        if (!IsInitialized || forceInit) {
            IsInitialized = true;
            // The flag is set before the actions run, so the creature counts as initialized even
            // if those actions throw.
            InitActions(forceInit);
        }
    }

    // OnEnable.
    protected virtual void OnEnable() {
        // Card events are followed only while enabled, so an inactive cached template never reacts
        // to play or death.
        BindEvents();
    }

    // OnDisable.
    protected virtual void OnDisable() {
        UnBindEvents();
    }

    // Update.
    protected virtual void Update() {

    }

    // Actions when initializing.
    protected virtual void InitActions(bool forceInit) {
        // Forced init resets the life flags, so a reused copy starts undeployed and not alive
        // until its card is deployed.
        IsDeployed = false;
        IsPredeployed = false;
        IsAlive = false;

        if (EffectsController != null) {
            // GameCard must already be set when there is an effects controller, or this throws;
            // the instancer sets it before Init.
            EffectsController.Init(GameCard.PlayerController, true);
        }

        if (ActionsEffectsController != null) {
            ActionsEffectsController.Init(GameCard.PlayerController, true);
        }

        // Animator not specified, 
        // get it from the child.
        if (Animator == null) {
            Animator[] animators = GetComponentsInChildren<Animator>(true);
            if (animators != null && animators.Length > 0) {
                // The first animator found is used, including one on an inactive child.
                Animator = animators[0];
            }
        }

        // Controller not specified, 
        // get it from child.
        if (Controller == null) {
            Controller = GetComponent<CFPTGameCreatureController>();
        }

        // Load controllers.
        if (Controller != null) {
            // The creature is set before the controller inits, because its sub controllers are
            // handed this creature as they init.
            Controller.Creature = this;
            Controller.Init(true);
        }

        LoadPathInfo();

        // Keep creature flat.
        Vector3 euler = transform.localRotation.eulerAngles;
        // Only yaw is cleared. For example, a rotation of (10, 90, 0) becomes (10, 0, 0).
        transform.localRotation = Quaternion.Euler(euler.x, 0, euler.z);
    }

    // Load path info.
    protected virtual void LoadPathInfo() {
        if (AttackPath != null) {
            if (pathInfo == null) {
                // The path info is reused across forced inits and only its fields are refreshed.
                pathInfo = new CFPTGameCreaturePathInfo();
            }

            pathInfo.Path = AttackPath.GetComponent<PathMagic>();
            pathInfo.PathAnimator = AttackPath.GetComponent<PathMagicAnimator>();

            float totalDistance = 0f;
            if (pathInfo.Path != null) {
                float[] distances = pathInfo.Path.samplesDistances;
                if (distances != null && distances.Length > 0) {
                    foreach (float distance in distances) {
                        // Total length is the sum of the sample distances, so samples of 1, 2 and
                        // 3 give 6.
                        totalDistance += distance;
                    }
                }
            }
            pathInfo.TotalDistance = totalDistance;
        }
    }

    // Bind events.
    protected virtual void BindEvents() {
        CFPTGameCard.OnGameCardDiscarded += CFPTGameCard_OnGameCardDiscarded;
        CFPTGameCard.OnGameCardPlayed += CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardPredeployed += CFPTGameCard_OnGameCardPreDeployed;
        CFPTGameCard.OnGameCardDeployed += CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed += CFPTGameCard_OnGameCardDestroyed;
        CFPTGameCard.OnGameCardAttack += CFPTGameCard_OnGameCardAttack;
        CFPTGameAction.OnActionUpdated += CFPTGameAction_OnActionUpdated;
    }

    // UnBind events.
    protected virtual void UnBindEvents() {
        CFPTGameCard.OnGameCardDiscarded -= CFPTGameCard_OnGameCardDiscarded;
        CFPTGameCard.OnGameCardPlayed -= CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardPredeployed -= CFPTGameCard_OnGameCardPreDeployed;
        CFPTGameCard.OnGameCardDeployed -= CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDestroyed -= CFPTGameCard_OnGameCardDestroyed;
        CFPTGameCard.OnGameCardAttack -= CFPTGameCard_OnGameCardAttack;
        CFPTGameAction.OnActionUpdated -= CFPTGameAction_OnActionUpdated;
    }

    // Apply the given amount of damage.
    public virtual void ApplyDamage(float damageAmount) {
        // Damage is ignored once health is 0 or less, so a dead card is not hit again.
        if (GameCard != null && GameCard.CurrentHealth > 0) { 
            GameCard.ApplyDamage(damageAmount);
        }
    }

    // True if the given gameCard is a valid game card for myself.
    protected virtual bool IsValidGameCard(CFPTGameCard gameCard) {
        // A card matches only when both owner id and card id are equal, so two copies of one card
        // for the same player react to each other's events.
        return gameCard != null && GameCard != null && gameCard.PlayerController != null && 
               GameCard.PlayerController != null && gameCard.PlayerController.Id == GameCard.PlayerController.Id && 
               gameCard.CardId == GameCard.CardId;
    }

    // Discard actions.
    protected virtual void DiscardActions(CFPTGameCard gameCard) {
        if (CreatureData != null && CreatureData.AnimationData != null) {
            PlayAnimation(CreatureData.AnimationData.Discard);
        }
    }

    // Play actions.
    public virtual void PlayActions(CFPTGameCard gameCard) {
        if (CreatureData != null && CreatureData.AnimationData != null) {
            PlayAnimation(CreatureData.AnimationData.Play);
        }
    }

    // Predeploy actions.
    protected virtual void PredeployActions(CFPTGameCard gameCard) {
        IsPredeployed = true;

        if (CreatureData != null && CreatureData.AnimationData != null) {
            PlayAnimation(CreatureData.AnimationData.Predeploy);
        }
    }

    // Deploy actions.
    protected virtual void DeployActions(CFPTGameCard gameCard) {
        IsDeployed = true;
        // Alive starts only on deploy, so a played or predeployed creature is not yet counted as a
        // player creature.
        IsAlive = true;

        if (CreatureData != null && CreatureData.AnimationData != null) {
            PlayAnimation(CreatureData.AnimationData.Deploy);
        }

        if (Controller != null) {
            Controller.Activate(true);
        }
    }

    // Lifetime actions.
    protected virtual void LifetimeActions(float deltaTime) {
        if (pathInfo != null && pathInfo.Path != null && pathInfo.PathAnimator != null) {
            // Stop then play restarts the attack path from its start on each action update.
            pathInfo.Path.Stop();
            pathInfo.Path.Play();
        }

        if (CreatureData != null && CreatureData.AnimationData != null) {
            PlayAnimation(CreatureData.AnimationData.Lifetime);
        }

        // Check if any subscriber actions exists.
        if (OnLifetimeActions != null) {
            OnLifetimeActions(this);
        }
    }

    // Attack actions.
    protected virtual void AttackActions(CFPTGameCard gameCard) {
        // Check if any subscriber actions exists.
        if (OnAttackActions != null) {
            OnAttackActions(this);
        }
    }

    // Destroy actions.
    protected virtual void DestroyActions(CFPTGameCard gameCard) {
        IsAlive = false;

        if (CreatureData != null && CreatureData.AnimationData != null) {
            PlayAnimation(CreatureData.AnimationData.Destroy);
        }

        if (ActionsEffectsController != null) {
            ActionsEffectsController.FinishAllEffects();
        }

        // Destroy waits for the death animation, so the creature must stay alive as a component
        // until the coroutine ends.
        StartCoroutine(DestroyCoroutine());
    }

    // Enables the animator and sets the given animation trigger.
    public virtual void PlayAnimation(string animation) {
        if (!string.IsNullOrEmpty(animation) && Animator != null) {
            // The animator is enabled on every trigger, since it may be disabled on the prefab.
            Animator.enabled = true;
            Animator.SetTrigger(animation);
        }
    }

    protected IEnumerator DestroyCoroutine() {
        // Unparenting frees the pivot at once, so a new creature can take the spot during the 2
        // second wait.
        transform.SetParent(null);
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }

    #endregion

    #region Handlers

    // Invoked when a game card has been discarded.
    protected virtual void CFPTGameCard_OnGameCardDiscarded(CFPTGameCard gameCard) {
        if (IsValidGameCard(gameCard)) {
            DiscardActions(gameCard);
        }
    }

    // Invoked when a game card has been played.
    protected virtual void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard) {
        if (IsValidGameCard(gameCard)) {
            PlayActions(gameCard);
        }
    }

    // Invoked when a game card has been predeployed.
    protected virtual void CFPTGameCard_OnGameCardPreDeployed(CFPTGameCard gameCard) {
        if (IsValidGameCard(gameCard)) {
            PredeployActions(gameCard);
        }
    }

    // Invoked when a game card has been deployed.
    protected virtual void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard) {
        if (IsValidGameCard(gameCard)) {
            DeployActions(gameCard);
        }
    }

    // Invoked when a game card has been destroyed.
    protected virtual void CFPTGameCard_OnGameCardDestroyed(CFPTGameCard gameCard, bool destroyedByInterruption) {
        if (IsValidGameCard(gameCard)) {
            DestroyActions(gameCard);
        }
    }

    // Invoked when a game card attack.
    protected virtual void CFPTGameCard_OnGameCardAttack(CFPTGameCard gameCard) {
        if (IsValidGameCard(gameCard)) {
            AttackActions(gameCard);
        }
    }

    // Invoked when a game action has been updated.
    protected virtual void CFPTGameAction_OnActionUpdated(CFPTGameAction gameAction) {
        if (gameAction != null && GameCard != null && gameAction.GameCard != null && gameAction.GameCard.Equals(GameCard)) {
            // Lifetime actions take a delta time of zero here.
            LifetimeActions(0f);
        }
    }
    #endregion

    #region Auxiliary Classes

    // Game creature path info.
    public class CFPTGameCreaturePathInfo {
        public PathMagic Path;
        public PathMagicAnimator PathAnimator;
        public float TotalDistance;
    }

    #endregion
}
