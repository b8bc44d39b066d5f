/*
 * Drives one card through its match lifecycle as a Unity component. Init copies level values into
 * timers, Play starts the sync countdown, and Update then burns sync time, then deploy time
 * (calling Predeploy once it drops below the card's predeploy threshold), then deploys and burns
 * life time until DestroyCard. State gates most transitions, and each one is announced through
 * static events that every listener hears for every card instance. Per-player multipliers from
 * PlayerController.Data.CurrentData scale time, cost, attack speed and debuff lifetime. The
 * targeting helpers pick a GameObject to hit from the other side's creatures or wizard, preferring
 * the taunt card, then the nearest melee, then the nearest ranged creature.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Update only runs timers in Played and Predeployed (sync and deploy) or Deployed (life). Every
/// other state just refreshes CurrentCost.
/// </summary>
public enum CFPTGameCardState
{
    None =    0,
    Played =    1,
    Predeployed =  2,
    Deployed =    3,
    Cancelled =  4,
    Destroyed =  5,
    Discarded =  6
}

public class CFPTGameCard : MonoBehaviour
{
    /// <summary>
    /// These events are static and shared by all cards, so handlers receive every card and must
    /// filter by owner themselves. Each is raised only after a null check, so having no subscriber
    /// is fine.
    /// </summary>
    public static  event Action<CFPTGameCard> OnGameCardPlayed;
    public static  event Action<CFPTGameCard> OnGameCardPredeployed;
    /// <summary>
    /// Raised just before Deploy each time the deploy timer runs out. A listener that calls Cancel
    /// here makes Deploy destroy the card instead of deploying it.
    /// </summary>
    public static  event Action<CFPTGameCard> OnGameCardCheckDeploy;
    public static  event Action<CFPTGameCard> OnGameCardCancelled;
    public static  event Action<CFPTGameCard> OnGameCardDeployed;
    /// <summary>
    /// The bool is the destroyedByInterruption flag passed to DestroyCard.
    /// </summary>
    public static  event Action<CFPTGameCard, bool> OnGameCardDestroyed;
    public static  event Action<CFPTGameCard> OnGameCardDiscarded;

    /// <summary>
    /// Raised by UpdateCard once per elapsed TimeBetweenAttacks interval while the card is
    /// deployed.
    /// </summary>
    public static  event Action<CFPTGameCard> OnGameCardOverTimeUpdate;
    public static  event Action<CFPTGameCard> OnGameCardAttack;
    /// <summary>
    /// Carries the full requested amount, even when it exceeds the health that was left.
    /// </summary>
    public static  event Action<CFPTGameCard, float> OnDamageApplied;

    public string                CardId;
    public CFPTPlayerController  PlayerController;
    public CFPTCardData        CardData;
    public CFPTCardLevelData     LevelData;

    //
    // Properties
    //
    public bool               IsInitialized     { get; protected set; }
    public CFPTGameCardState      State           { get; protected set; }
    public float              CurrentSyncTime     { get; protected set; }
    public float              CurrentDeployTime   { get; protected set; }
    public float              CurrentLifeTime     { get; protected set; }
    /// <summary>
    /// Recomputed every frame only while the card is out of play (None, Cancelled, Destroyed or
    /// Discarded) and the game mode has started.
    /// </summary>
    public float              CurrentCost       { get; protected set; }
    /// <summary>
    /// Set from LevelData.Health in Play, not in Init, so it keeps its last value through Reset
    /// until the card is played again.
    /// </summary>
    public float              CurrentHealth     { get; protected set; }
    /// <summary>
    /// Null until AddModifiedTarget runs, and cleared again by Init and Play. GetTargets lets the
    /// last non-null entry win.
    /// </summary>
    public List<CFPTModifiedTargetData>  ModifiedTargets   { get; protected set; }
    public float              TimeFromLastAttack  { get; protected set; }
    /// <summary>
    /// Seconds between over-time ticks, computed as 1 / attack speed. A value of 0 means the card
    /// never ticks.
    /// </summary>
    public float              TimeBetweenAttacks  { get; protected set; }

    /// <summary>
    /// Play subtracts this from MaxSyncTime, and any amount beyond MaxSyncTime is taken off the
    /// deploy time instead. At its default of 0, nothing is subtracted.
    /// </summary>
    public float rtt = 0;

    //
    // Methods
    //
    public virtual void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            IsInitialized = true;
            
            State           = CFPTGameCardState.None;
            CurrentSyncTime     = LevelData.MaxSyncTime;
            CurrentDeployTime   = LevelData.DeployTime;
            CurrentLifeTime     = LevelData.LifeTime;
            CurrentCost       = LevelData.Cost;
            ModifiedTargets     = null;
            TimeFromLastAttack  = 0.0f;

            UpdateTimeBetweenAttacks();
        }
    }

    /// <summary>
    /// The player events are static, so every card hears damage and interruptions for every player.
    /// That is why both handlers compare owners.
    /// </summary>
    protected virtual void OnEnable()
    {
        // Bind events
        CFPTPlayerController.OnDamaged        += CFPTPlayerController_OnDamaged;
        CFPTPlayerController.OnAllCardsInterrupted  += CFPTPlayerController_OnAllCardsInterrupted;
    }

    /// <summary>
    /// Must remove exactly the handlers added in OnEnable, or the static events keep calling
    /// disabled or destroyed cards.
    /// </summary>
    protected virtual void OnDisable()
    {
        // Unbind events
        CFPTPlayerController.OnDamaged        -= CFPTPlayerController_OnDamaged;
        CFPTPlayerController.OnAllCardsInterrupted  -= CFPTPlayerController_OnAllCardsInterrupted;

    }

    protected virtual void Update()
    {
        // No timer advances until a current game mode exists and has started.
        if (Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode != null &&
            Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted)
        {
            float dt = Time.deltaTime;
            
            //
            // Play phase
            //
            if (State == CFPTGameCardState.Played || State == CFPTGameCardState.Predeployed)
            {
                //
                // Sync time
                //
                if (CurrentSyncTime > 0.0f)
                {
                    // Sync time counts down in real seconds, unscaled by TimeMultiplier. Deploy
                    // time does not start falling until sync time reaches zero or below.
                    CurrentSyncTime -= dt;
                }
                //
                // Check for predeployment
                //
                else if (CurrentDeployTime > 0.0f)
                {
                    // Deploy time is scaled by the player's TimeMultiplier. With a multiplier of 2
                    // and dt of 0.016, 0.032 s is removed this frame.
                    CurrentDeployTime -= dt * PlayerController.Data.CurrentData.TimeMultiplier;

                    // Fires once the remaining deploy time drops below CardData.PredeployTime, for
                    // example 1.5 s left against a 2 s threshold. The state check keeps it from
                    // firing again on later frames.
                    if (CurrentDeployTime < CardData.PredeployTime && State != CFPTGameCardState.Predeployed)
                        Predeploy();

                }
                //
                // Deploy
                //
                else
                {
                    // Clamped so that no negative overshoot is left behind.
                    CurrentDeployTime = 0.0f;
                    CheckDeploy(); // Give the chance to discard the card
                    // If a CheckDeploy listener called Cancel, Deploy destroys the card instead.
                    // If a listener destroyed it, Reset has already set State back to None, so
                    // Deploy only logs a warning.
                    Deploy();
                }
            }
            //
            // Deployed phase
            //
            else if (State == CFPTGameCardState.Deployed)
            {
                //
                // Life time
                //
                if (CurrentLifeTime > 0.0f)
                {
                    // The debuff multiplier and TimeMultiplier together divide dt, so larger
                    // values stretch the card's life. With a product of 2.0, a 0.02 s frame
                    // removes only 0.01 s. This is the opposite of the deploy phase, where
                    // TimeMultiplier speeds the timer up.
                    float lifetimeMul = GetLifetimeMultiplier() * PlayerController.Data.CurrentData.TimeMultiplier;

                    // A zero or negative multiplier ends the lifetime at once.
                    if (lifetimeMul <= 0.0f)
                        CurrentLifeTime = 0.0f;
                    else
                        CurrentLifeTime -= dt / lifetimeMul;

                    // Still runs on the frame the lifetime reaches zero. Destruction happens on
                    // the next frame, in the branch below.
                    UpdateCard(dt);
                }
                //
                // Destroy
                //
                else
                {
                    CurrentLifeTime = 0.0f;
                    // Running out of lifetime takes the full destroy path: the callback with
                    // destroyedByInterruption false, action removal, and the Reset back to None. A
                    // card with a LifeTime of 0 is destroyed on the frame after it deploys.
                    DestroyCard();
                }
            }
            else
            {
                // Example: Cost 4 with a ManaCostMultiplier of 0.5 gives 2.
                CurrentCost = LevelData.Cost * PlayerController.Data.CurrentData.ManaCostMultiplier;
            }
        }
    }

    /// <summary>
    /// Accepted only from State None unless forcePlay is set, which bypasses the check and restarts
    /// the timers from any state.
    /// </summary>
    public virtual void Play(bool forcePlay = false, bool previousCardInterrupted = false)
    {
        if (State == CFPTGameCardState.None || forcePlay)
        {
            // Actions are added here and removed only in DestroyCard. Discard and Cancel do not
            // remove them.
            AddActionsToActionPool();

            //
            // Reset timers
            //
            CurrentSyncTime     = LevelData.MaxSyncTime - rtt;
            // With MaxSyncTime 0.5 and rtt 0.2, sync starts at 0.3 and deploy time is untouched.
            // With rtt 0.7, sync becomes -0.2, so 0.2 is taken off DeployTime and the next Update
            // goes straight to the deploy countdown.
            CurrentDeployTime   = LevelData.DeployTime - (CurrentSyncTime < 0 ? -CurrentSyncTime : 0);
            State           = CFPTGameCardState.Played;
            ModifiedTargets     = null;
            TimeFromLastAttack  = 0.0f;

            //
            // Reset health
            //
            if (LevelData != null)
            {
                // Health is restored only here, so a card replayed after Reset starts at full
                // LevelData.Health.
                CurrentHealth = LevelData.Health;
                UpdateTimeBetweenAttacks();
            }
            
            //
            // Play animation
            //
            if (CardData != null && CardData.CardAnimationData != null &&
                !string.IsNullOrEmpty(CardData.CardAnimationData.PlayCardAnimationTrigger))
                PlayerController.PlayCharacterAnimation(CardData.CardAnimationData.PlayCardAnimationTrigger);

            //
            // Track event
            //
            Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackCardPlayed(this, previousCardInterrupted);

            //
            // Callback
            //
            if (OnGameCardPlayed != null)
                OnGameCardPlayed(this);
        }
        else
        {
            Debug.LogWarning("[CFPTGameCard] Cannot play this card. " + CardId + " -- " + State);
        }
    }

    /// <summary>
    /// Accepted only from Played. Update calls it at most once per play, and callers in any other
    /// state just get a warning.
    /// </summary>
    public virtual void Predeploy()
    {
        if (State == CFPTGameCardState.Played)
        {
            Debug.Log("[CFPTGameCard] Predeploying Card: " + CardId);

            State = CFPTGameCardState.Predeployed;
            
            //
            // Play animation
            //
            if (CardData != null && CardData.CardAnimationData != null &&
                !string.IsNullOrEmpty(CardData.CardAnimationData.PredeployedCardAnimationTrigger))
                PlayerController.PlayCharacterAnimation(CardData.CardAnimationData.PredeployedCardAnimationTrigger);

            //
            // Callback
            //
            if (OnGameCardPredeployed != null)
                OnGameCardPredeployed(this);
        }
        else
        {
            Debug.LogWarning("[CFPTGameCard] Cannot predeploy this card. " + CardId + " -- " + State);
        }
    }

    /// <summary>
    /// Does nothing when no listener is subscribed, and Deploy then proceeds as usual.
    /// </summary>
    public virtual void CheckDeploy()
    {
        if (OnGameCardCheckDeploy != null)
            OnGameCardCheckDeploy(this);
    }

    /// <summary>
    /// Sets Cancelled from any state without a check. Update no longer advances a Cancelled card's
    /// timers; the card is destroyed the next time Deploy runs, as happens right after CheckDeploy.
    /// </summary>
    public virtual void Cancel()
    {
        State = CFPTGameCardState.Cancelled;

        // Callback
        if (OnGameCardCancelled != null)
            OnGameCardCancelled(this);
    }

    public virtual void Deploy()
    {
        // Played is accepted as well, so a card whose predeploy threshold was never crossed still
        // deploys.
        if (State == CFPTGameCardState.Predeployed || State == CFPTGameCardState.Played)
        {
            Debug.Log("[CFPTGameCard] Deploying Card: " + CardId);

            // Life time is refilled here, so any life change made before deployment does not carry
            // over.
            CurrentLifeTime = LevelData.LifeTime;
            State       = CFPTGameCardState.Deployed;
            
            //
            // Play animation
            //
            if (CardData != null && CardData.CardAnimationData != null &&
                !string.IsNullOrEmpty(CardData.CardAnimationData.DeployedCardAnimationTrigger))
                PlayerController.PlayCharacterAnimation(CardData.CardAnimationData.DeployedCardAnimationTrigger);

            //
            // Track event
            //
            Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackCardDeployed(this);

            //
            // Callback
            //
            if (OnGameCardDeployed != null)
                OnGameCardDeployed(this);
        }
        else if (State == CFPTGameCardState.Cancelled)
        {
            DestroyCard();
        }
        else
        {
            Debug.LogWarning("[CFPTGameCard] Cannot deploy this card. " + CardId + " -- " + State);
        }
    }

    /// <summary>
    /// Example: AttackSpeed 2 with multiplier 1 gives a TimeBetweenAttacks of 0.5.
    /// TimeFromLastAttack gathers scaled dt until it reaches 0.5; that frame subtracts 0.5 and
    /// raises the tick instead of adding time. At most one tick fires per frame.
    /// </summary>
    protected virtual void UpdateCard(float deltaTime)
    {
        // Recomputed every frame while deployed, also at 0, so that changes to the attack speed
        // multiplier take effect right away.
        if (State == CFPTGameCardState.Deployed)
            UpdateTimeBetweenAttacks();

        if (State == CFPTGameCardState.Deployed && TimeBetweenAttacks > 0.0f)
        {
            if (TimeFromLastAttack < TimeBetweenAttacks)
            {
                TimeFromLastAttack += deltaTime * PlayerController.Data.CurrentData.TimeMultiplier;
            }
            else
            {
                // The remainder is kept, so 0.53 becomes 0.03 and the ticks do not drift.
                TimeFromLastAttack = TimeFromLastAttack - TimeBetweenAttacks;

                if (OnGameCardOverTimeUpdate != null)
                    OnGameCardOverTimeUpdate(this);
            }
        }
    }

    /// <summary>
    /// Raises OnGameCardAttack only while the card is Deployed with lifetime left. Nothing else
    /// happens here.
    /// </summary>
    public virtual void Attack()
    {
        if (State == CFPTGameCardState.Deployed && CurrentLifeTime > 0.0f &&
            OnGameCardAttack != null)
            OnGameCardAttack(this);
    }

    public virtual void DestroyCard(bool destroyedByInterruption = false)
    {
        // Reset at the end sets State back to None, so Destroyed is only visible to
        // OnGameCardDestroyed handlers. This guard blocks a second destroy requested from inside
        // them.
        if (State != CFPTGameCardState.Destroyed && State != CFPTGameCardState.Discarded)
        {
            Debug.Log("[CFPTGameCard] Destroying Card: " + CardId);

            // Set state
            State = CFPTGameCardState.Destroyed;

            // Callback
            if (OnGameCardDestroyed != null)
                OnGameCardDestroyed(this, destroyedByInterruption);

            // Remove actions
            RemoveActionsFromPool();
            
            // Reset
            Reset();
        }
        else
        {
            Debug.LogWarning("[CFPTGameCard] Cannot destroy this card. " + CardId + " -- " + State);
        }
    }

    public virtual void Discard()
    {
        // Only a card that was never played, or one already returned to None by a destroy, can be
        // discarded. Like DestroyCard, it ends by resetting back to None.
        if (State == CFPTGameCardState.None)
        {
            Debug.Log("[CFPTGameCard] Discarding Card: " + CardId);

            // Set state
            State = CFPTGameCardState.Discarded;

            // Callback
            if (OnGameCardDiscarded != null)
                OnGameCardDiscarded(this);

            // Reset
            Reset();
        }
        else
        {
            Debug.LogWarning("[CFPTGameCard] Cannot discard this card. " + CardId + " -- " + State);
        }
    }

    /// <summary>
    /// True only when LevelData exists and has a positive LifeTime.
    /// </summary>
    public virtual bool HasLifetimeActions()
    {
        return LevelData != null && LevelData.LifeTime > 0.0f;
    }

    /// <summary>
    /// Returns 1 for cards that are not debuffs. Debuff cards use the player's
    /// DebuffLifetimeMultiplier, which Update then divides dt by. CardData must be set, because it
    /// is not null-checked.
    /// </summary>
    protected virtual float GetLifetimeMultiplier()
    {
        float multiplier = 1.0f;

        if (PlayerController != null && PlayerController.Data != null &&
            PlayerController.Data.CurrentData != null &&
            CardData.HasType(CFPTCardType.Debuff))
        {
            multiplier *= PlayerController.Data.CurrentData.DebuffLifetimeMultiplier;
        }

        return multiplier;
    }

    protected virtual void UpdateTimeBetweenAttacks()
    {
        // AttackSpeed is in attacks per second. A missing LevelData, a non-positive speed, or a
        // zero or negative multiplier all end in 0, which stops ticking. Speed 4 with multiplier
        // 0.5 gives 2 attacks a second, 0.5 s apart.
        float attackSpeed = LevelData != null && LevelData.AttackSpeed > 0.0f ? LevelData.AttackSpeed : 0.0f;
        attackSpeed *= PlayerController.Data.CurrentData.AttackSpeedMultiplier;

        TimeBetweenAttacks = attackSpeed > 0 ? 1.0f / attackSpeed : 0;
    }
    
    /// <summary>
    /// Ignored once health is at or below 0, including a card that was never played. Damage can
    /// push health negative while the full amount is reported: 3 health hit for 10 ends at -7 and
    /// reports 10. Reaching 0 or below destroys the card.
    /// </summary>
    public virtual void ApplyDamage(float amount)
    {
        if (CurrentHealth > 0.0f)
        {
            CurrentHealth -= amount;

            if (OnDamageApplied != null)
                OnDamageApplied(this, amount);

            if (CurrentHealth <= 0.0f)
                DestroyCard();
        }
    }

    /// <summary>
    /// Adds the amount with no cap at LevelData.Health and no check that the card is alive.
    /// </summary>
    public virtual void Heal(float amount)
    {
        CurrentHealth += amount;
    }

    public virtual void Reset()
    {
        Init(true);
    }

    /// <summary>
    /// Restores the full DeployTime without touching State, so a predeployed card stays
    /// Predeployed.
    /// </summary>
    public virtual void ResetDeployTime()
    {
        CurrentDeployTime = LevelData.DeployTime;
    }

    public virtual void AddActionsToActionPool()
    {
        // Needs a current game mode with an ActionManager, because neither is null-checked.
        Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.ActionManager.AddAllActions(this, true);
    }

    protected virtual void RemoveActionsFromPool()
    {
        Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.ActionManager.RemoveAllActions(this, true);
    }

    public bool CanBeInterrupted()
    {
        // CardData must be set before either of these is called.
        return CardData.CanBeInterrupted;
    }

    public bool CanBeCancelled()
    {
        return CardData.CanBeCancelled;
    }

    /// <summary>
    /// Starts from CardData.DefaultTargets, or None without CardData. Each non-null modified entry
    /// overrides it in list order, so the most recently added entry wins, and removing that entry
    /// falls back to the one before it.
    /// </summary>
    public CFPTCardTargets GetTargets()
    {
        CFPTCardTargets targets = CFPTCardTargets.None;

        if (CardData != null)
            targets = CardData.DefaultTargets;

        if (ModifiedTargets != null && ModifiedTargets.Count > 0)
        {
            foreach (CFPTModifiedTargetData modTargetData in ModifiedTargets)
            {
                if (modTargetData != null)
                    targets = modTargetData.Targets;
            }
        }

        return targets;
    }

    /// <summary>
    /// fromGO is the origin used for distance checks. Without it, creature cards use their own
    /// scene creature and other cards use the owner's character. If no origin is found, the first
    /// matching creature in list order is chosen instead of the nearest.
    /// </summary>
    public GameObject GetTargetGO(GameObject fromGO = null)
    {
        GameObject targetGO = null;

        if (fromGO == null && CardData != null)
        {
            //
            // Creatures attack the player they are deployed on
            //
            if (CardData.Category == CFPTCardCategory.Creature)
            {
                CFPTGameCreature creature = Singleton<CFPTCreatureManagerImpl>.Instance.GetGameCreatureFromScene(CardId);

                if (creature != null)
                    fromGO = creature.gameObject;
            }
            else
            {
                // if not a creature, then it's a spell, we need to fire it from the wizard
                if (PlayerController != null && PlayerController.CurrentGameCharacter != null)
                    fromGO = PlayerController.CurrentGameCharacter.gameObject;
            }
        }

        // Get the targets the card has
        CFPTCardTargets targets  = GetTargets();

        // Get the creatures
        List<CFPTGameCreature> creatures = GetTargetCreatures();

        bool isValidCreaturesList = creatures != null && creatures.Count > 0;
        // Only All falls back to the wizard, and only when the creature list is empty. A non-empty
        // list with no melee or ranged match returns null, as do the creature-only cases. Default
        // covers None and any other value.
        switch (targets)
        {
            case CFPTCardTargets.All:
                if (isValidCreaturesList)
                    // Get the first creature available, either melee or ranged
                    targetGO = GetFirstCreature(creatures, fromGO);
                else
                    // Attack the wizard
                    targetGO = GetTargetWizard();
                break;

            case CFPTCardTargets.Creatures:
                // Get the first creature available, either melee or ranged
                targetGO = GetFirstCreature(creatures, fromGO);
                break;

            case CFPTCardTargets.MeleeCreatures:
                // Get the first melee creature available
                targetGO = GetMeleeCreature(creatures, fromGO);
                break;

            case CFPTCardTargets.RangedCreatures:
                // Get the first ranged creature available
                targetGO = GetRangedCreature(creatures, fromGO);
                break;

            case CFPTCardTargets.Wizard:
                // Attack the wizard
                targetGO = GetTargetWizard();
                break;

            default:
                // Attack the wizard
                targetGO = GetTargetWizard();
                break;
        }

        return targetGO;
    }

    protected List<CFPTGameCreature> GetTargetCreatures()
    {
        // A PLAYER-owned card targets OPPONENT creatures. Any other owner, and a card with no
        // PlayerController, targets PLAYER creatures.
        PlayerControllerId pId = PlayerController != null && PlayerController.Id == PlayerControllerId.PLAYER ? PlayerControllerId.OPPONENT : PlayerControllerId.PLAYER;
        return Singleton<CFPTCreatureManagerImpl>.Instance.GetPlayerCreatures(pId);
    }

    protected GameObject GetTargetWizard()
    {
        GameObject targetGO = null;

        List<CFPTPlayerController> opponents = GetOpponentPlayers();
        // Uses the first opponent in dictionary order, whose CurrentGameCharacter must be set.
        if (opponents != null && opponents.Count > 0)
            targetGO = opponents[0].CurrentGameCharacter.gameObject;

        return targetGO;
    }

    /// <summary>
    /// Returns null when there is no owner. Otherwise it returns every controller whose key differs
    /// from the owner's id cast to int, so more than one opponent is possible.
    /// </summary>
    protected List<CFPTPlayerController> GetOpponentPlayers()
    {
        List<CFPTPlayerController> opponents = null;

        if (PlayerController != null)
        {
            opponents = new List<CFPTPlayerController>();

            Dictionary<int, CFPTPlayerController> allPlayers = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.PlayerControllers;
            int playerControllerId = (int) PlayerController.Id;

            foreach (int key in allPlayers.Keys)
            {
                if (key != playerControllerId)
                    opponents.Add(allPlayers[key]);
            }
        }

        return opponents;
    }

    protected GameObject GetFirstCreature(List<CFPTGameCreature> creatures, GameObject fromGO = null)
    {
        GameObject targetGO = null;

        // Try melee first
        targetGO = GetMeleeCreature(creatures, fromGO);
        if (targetGO == null)
            targetGO = GetRangedCreature(creatures, fromGO); // Try ranged second

        return targetGO;
    }

    /// <summary>
    /// With fromGO, it returns the nearest matching creature, and the strict comparison keeps the
    /// earlier one on ties. Without fromGO, it returns the first match in list order.
    /// </summary>
    protected GameObject GetTauntCreature(List<CFPTGameCreature> creatures, GameObject fromGO = null)
    {
        // Taunt property is hard-coded for the Big Guy card, because the other cards already have a defined role
        GameObject targetGO = null;

        if (creatures != null && creatures.Count > 0)
        {
            float distance = float.MaxValue;
            foreach (CFPTGameCreature creature in creatures)
            {
                if (creature != null && !string.IsNullOrEmpty(creature.CardId) &&
                    creature.CardId.Equals("bigGuy"))
                {
                    if (fromGO != null)
                    {
                        float aux = Vector3.Distance(fromGO.transform.position, creature.transform.position);
                        if (distance > aux)
                        {
                            distance = aux;
                            targetGO = creature.gameObject;
                        }
                    }
                    else
                    {
                        targetGO = creature.gameObject;
                        break;               
                    }       
                }
            }
        }

        return targetGO;
    }

    protected GameObject GetMeleeCreature(List<CFPTGameCreature> creatures, GameObject fromGO = null)
    {
        return GetCreatureByType(creatures, CFPTCreatureType.Melee, fromGO);
    }

    protected GameObject GetRangedCreature(List<CFPTGameCreature> creatures, GameObject fromGO = null)
    {
        return GetCreatureByType(creatures, CFPTCreatureType.Ranged, fromGO);
    }

    protected GameObject GetCreatureByType(List<CFPTGameCreature> creatures, CFPTCreatureType type, GameObject fromGO = null)
    {
        GameObject targetGO = null;

        // Get any creature that has <Taunt> ability first
        targetGO = GetTauntCreature(creatures, fromGO);
        if (targetGO == null && creatures != null && creatures.Count > 0)
        {
            float distance = float.MaxValue;
            foreach (CFPTGameCreature creature in creatures)
            {
                if (creature != null &&
                    creature.CreatureData != null &&
                    creature.CreatureData.Type == type)
                {
                    if (fromGO != null)
                    {
                        float aux = Vector3.Distance(fromGO.transform.position, creature.transform.position);
                        // Strict comparison: at equal distances, the creature earlier in the list
                        // is kept.
                        if (distance > aux)
                        {
                            distance = aux;
                            targetGO = creature.gameObject;
                        }
                    }
                    else
                    {
                        targetGO = creature.gameObject;
                        break;
                    }
                }
            }
        }

        return targetGO;
    }

    /// <summary>
    /// Duplicate ids are allowed. Adding the same id twice creates two entries, and
    /// RemoveModifiedTarget removes only the first of them.
    /// </summary>
    public void AddModifiedTarget(string id, CFPTCardTargets targets)
    {
        if (!string.IsNullOrEmpty(id))
        {
            CFPTModifiedTargetData modTargetData = new CFPTModifiedTargetData(id, targets);

            if (ModifiedTargets == null)
                ModifiedTargets = new List<CFPTModifiedTargetData>();
            
            ModifiedTargets.Add(modTargetData);
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] Unable to add modified target with null id.");
        }
    }

    public void RemoveModifiedTarget(string id)
    {
        if (!string.IsNullOrEmpty(id) && ModifiedTargets != null && ModifiedTargets.Count > 0)
        {
            // Only the first entry with a matching id, in list order, is removed. An unknown id
            // changes nothing.
            int index = -1;
            for (int i = 0, c = ModifiedTargets.Count; i < c; i++)
            {
                CFPTModifiedTargetData modTargetData = ModifiedTargets[i];

                if (modTargetData != null && !string.IsNullOrEmpty(modTargetData.Id) &&
                    modTargetData.Id.Equals(id))
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
                ModifiedTargets.RemoveAt(index);
        }
    }

    //
    // Event handlers
    //
    protected void CFPTPlayerController_OnDamaged(
        CFPTPlayerController  playerController, 
        CFPTGameAction    action, 
        float         damage, 
        float         damageToApply)
    {
        // Only the owner's cards still in Played (not Predeployed or Deployed) are pushed back,
        // and only for actions flagged ApplyDeployTimePenaltyOnDamage. The penalty comes from the
        // damaged player's data.
        if (playerController != null && PlayerController != null &&
            playerController.Id == PlayerController.Id &&
            State == CFPTGameCardState.Played && action != null &&
            action.ApplyDeployTimePenaltyOnDamage && LevelData != null)
        {
            CurrentDeployTime += playerController.Data.CurrentData.DeployTimePenaltyOnDamage;

            // Example: DeployTime 3 with 1 s left and a penalty of 1.5 gives 2.5. A penalty of 2.5
            // would reach 3.5, which is clamped to 3.
            if (CurrentDeployTime > LevelData.DeployTime)
                CurrentDeployTime = LevelData.DeployTime;
        }
    }

    protected void CFPTPlayerController_OnAllCardsInterrupted(CFPTPlayerController pController, bool hitPlayer)
    {
        // Only the owner's interruptible cards that are still Played are affected.
        if (pController != null && PlayerController != null && pController.Equals(PlayerController) &&
            State == CFPTGameCardState.Played && CanBeInterrupted())
        {
            // DestroyCard(true) raises the destroyed event with the interruption flag, removes the
            // actions, and resets State to None. That reset is why the following Discard passes
            // its None check and also raises OnGameCardDiscarded.
            DestroyCard(true);
            Discard();
        }
    }
}
