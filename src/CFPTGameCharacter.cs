/*
 * A scene character that plays animator triggers and applies tint states for one player. Init runs
 * once unless forced, and it wires the assigned sub-controllers to the owning player controller.
 * While enabled, the character listens to static card and player events and reacts only to those
 * about its own player. The exception is a death or win event, which also makes the opposing
 * player's character play the matching win or death animation. State changes look up a color in
 * the character data's state list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CFPTGameCharacter : MonoBehaviour
{
    public const string ANIM_TRIGGER_ATTACK = "attack01";
    public const string ANIM_TRIGGER_DEAD = "dead";
    public const string ANIM_TRIGGER_HIT = "hit";
    public const string ANIM_TRIGGER_LEISURE = "leisure";
    public const string ANIM_TRIGGER_RUN = "run";
    public const string ANIM_TRIGGER_WIN = "win";
    public const string ANIM_TRIGGER_LAUGHT = "laught";
    public const string ANIM_TRIGGER_IDLE = "idle";

    public string Id;

    public List<GameObject> CreaturePivots;
    public List<GameObject> SpellPivots;

    public CFPTGameCardEffectsController CardsEffectsController;
    public CFPTGameCreatureInstancer CreatureInstancer;
    public CFPTGameActionsEffectsController ActionsEffectsController;

    public CFPTUIHealthController HealthController;
    public CFPTPlayerStatesController PlayerStatesController;

    public CFPTCharacterState State { get; protected set; }
    public bool IsInitialized { get; protected set; }
    public CFPTPlayerController PlayerController { get; protected set; }
    public CFPTCharacterData Data { get; protected set; }

    public Animator CharacterAnimator;
    public Animator ShadowAnimator;

    /// <summary>
    /// Inicializar esta instancia de personjae
    /// </summary>
    public virtual void Init(CFPTCharacterData characterData = null, CFPTPlayerController playerController = null, bool forceInit = false)
    {
        // IsInitialized is set before InitActions runs, so a repeat call without forceInit does
        // nothing, even if the first call logged an error.
        if (!IsInitialized || forceInit)
        {
            IsInitialized = true;
            InitActions(characterData, playerController);
        }
    }

    /// <summary>
    /// The events are static, so they are subscribed on enable and removed on disable. Without the
    /// removal, a disabled or destroyed character would still receive them.
    /// </summary>
    protected virtual void OnEnable()
    {
        BindEvents();
    }

    protected virtual void OnDisable()
    {
        UnBindEvents();
    }

    protected virtual void BindEvents()
    {
        CFPTGameCard.OnGameCardPlayed += CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardDeployed += CFPTGameCard_OnGameCardDeployed;
        CFPTPlayerController.OnPlayerWin += CFPTPlayerController_OnPlayerWin;
        CFPTPlayerController.OnPlayerDead += CFPTPlayerController_OnPlayerDead;
        CFPTPlayerController.OnDamaged += CFPTPlayerController_OnDamaged;
        CFPTPlayerController.OnAllCardsInterrupted += CFPTPlayerController_OnAllCardsInterrupted;
    }

    protected virtual void UnBindEvents()
    {
        CFPTPlayerController.OnDamaged -= CFPTPlayerController_OnDamaged;

        CFPTGameCard.OnGameCardPlayed -= CFPTGameCard_OnGameCardPlayed;
        CFPTGameCard.OnGameCardDeployed -= CFPTGameCard_OnGameCardDeployed;
        CFPTPlayerController.OnPlayerWin -= CFPTPlayerController_OnPlayerWin;
        CFPTPlayerController.OnPlayerDead -= CFPTPlayerController_OnPlayerDead;
        CFPTPlayerController.OnAllCardsInterrupted -= CFPTPlayerController_OnAllCardsInterrupted;
    }

    /// <summary>
    /// Order matters here. Data must be set before ApplyNewState, which reads Data.GetState, and
    /// PlayerController must be set before the sub-controllers receive it.
    /// </summary>
    protected virtual void InitActions(CFPTCharacterData characterData, CFPTPlayerController playerController)
    {
        if (characterData != null)
        {
            Data = characterData;
        }
        else
        {
            Data = new CFPTCharacterData();
        }

        // Resetting to None lets CanApplyState pass for Normal even when the instance was already
        // Normal. A default data record has no states, so in that case State stays None.
        State = CFPTCharacterState.None;
        ApplyNewState(CFPTCharacterState.Normal);

        if (playerController != null)
        {
            PlayerController = playerController;
        }
        else
        {
            // Initialization continues without a controller. The next four blocks are skipped, but
            // PlayerStatesController still receives null.
            Debug.LogError("[CFPTGameCharacter] PlayerController es nulo. No se puede inicializar");
        }

        if (CardsEffectsController != null && PlayerController != null)
        {
            CardsEffectsController.Init(PlayerController, true);
        }

        if (CreatureInstancer != null && PlayerController != null)
        {
            CreatureInstancer.PlayerController = PlayerController;
            // The instancer needs its pivots before its Init runs.
            CreatureInstancer.CreaturePivots = CreaturePivots;
            CreatureInstancer.Init();
        }

        if (ActionsEffectsController != null && PlayerController != null)
        {
            ActionsEffectsController.Init(PlayerController, true);
        }

        if (HealthController != null && PlayerController != null)
        {
            HealthController.PlayerController = PlayerController;
            HealthController.Init(true);
        }

        if (PlayerStatesController != null)
        {
            PlayerStatesController.PlayerController = PlayerController;
            PlayerStatesController.Init(true);
        }

        // Resets the scale to one after setup, whatever scale the instance had before.
        gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Enables each animator before setting the trigger, so a disabled animator still plays. Either
    /// animator may be missing.
    /// </summary>
    public void PlayAnimation(string trigger)
    {
        if (CharacterAnimator != null)
        {
            CharacterAnimator.enabled = true;
            CharacterAnimator.SetTrigger(trigger);
        }

        if (ShadowAnimator != null)
        {
            ShadowAnimator.enabled = true;
            ShadowAnimator.SetTrigger(trigger);
        }
    }

    protected bool IsValidGameCard(CFPTGameCard gameCard)
    {
        // True only for a card that has an Id and whose player controller has the same Id as this
        // character's controller.
        return gameCard != null && !string.IsNullOrEmpty(gameCard.CardId) && gameCard.PlayerController != null && PlayerController != null && gameCard.PlayerController.Id == PlayerController.Id;
    }

    /// <summary>
    /// forceApply skips the CanApplyState check but not the lookup. A state absent from Data leaves
    /// both State and the color unchanged.
    /// </summary>
    public void ApplyNewState(CFPTCharacterState newState, bool forceApply = false)
    {
        if (CanApplyState(newState) || forceApply)
        {
            CFPTCharacterStateData stateData = Data.GetState(newState);
            if (stateData != null)
            {
                State = newState;

                Color newColor = stateData.Color;

                ApplyColor(newColor);
            }
        }
    }

    protected bool CanApplyState(CFPTCharacterState state)
    {
        bool result = false;
        // A repeated state is refused, except Poisoned, which can be applied again while already
        // Poisoned.
        result = this.State != state || this.State == CFPTCharacterState.Poisoned;
        return result;
    }

    /// <summary>
    /// Empty here; overriding types decide how the state color is shown.
    /// </summary>
    protected virtual void ApplyColor(Color newColor)
    {
    }

    #region Events

    protected void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard)
    {
    }

    protected void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard)
    {
    }

    protected void CFPTPlayerController_OnPlayerDead(CFPTPlayerController playerController)
    {
        // Both playerController and this PlayerController must be non-null here. This handler runs
        // in every enabled character, so the loser plays dead and the opponent plays win. With two
        // characters, the win trigger is set twice on the same opponent.
        if (playerController.Id == PlayerController.Id)
        {
            PlayAnimation(ANIM_TRIGGER_DEAD);
        }

        CFPTGameMode gameMode = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode;
        // Picks the opposite Id: Player1 maps to Player2, and any other Id maps to Player1.
        CFPTPlayerController otherPlayerController = gameMode.GetPlayerController(playerController.Id == PlayerControllerId.Player1 ? PlayerControllerId.Player2 : PlayerControllerId.Player1);

        if (otherPlayerController != null)
        {
            otherPlayerController.CurrentGameCharacter.PlayAnimation(ANIM_TRIGGER_WIN);
        }
    }

    protected void CFPTPlayerController_OnPlayerWin(CFPTPlayerController playerController)
    {
        // Mirrors the death handler: the winner plays win and the opponent plays dead.
        if (playerController.Id == PlayerController.Id)
        {
            PlayAnimation(ANIM_TRIGGER_WIN);
        }

        CFPTGameMode gameMode = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode;
        CFPTPlayerController otherPlayerController = gameMode.GetPlayerController(playerController.Id == PlayerControllerId.Player1 ? PlayerControllerId.Player2 : PlayerControllerId.Player1); 

        if (otherPlayerController != null)
        {
            otherPlayerController.CurrentGameCharacter.PlayAnimation(ANIM_TRIGGER_DEAD);
        }
    }

    protected void CFPTPlayerController_OnAllCardsInterrupted(CFPTPlayerController playerController, bool hitPlayer = true)
    {
        // Reacts only when the interrupted cards belong to this character's player.
        if (playerController != null && playerController.Id == PlayerController.Id)
        {
            if (hitPlayer)
            {
                PlayAnimation(ANIM_TRIGGER_HIT);
            }
            else
            {
                PlayAnimation(ANIM_TRIGGER_HIT);
            }
        }
    }

    protected void CFPTPlayerController_OnDamaged(CFPTPlayerController playerController, CFPTGameAction action, float damage, float damageApplied)
    {
        // The hit animation plays only for actions flagged PlayAnimation that damaged this
        // character's player. The damage amounts are ignored.
        if (action != null  && action.PlayAnimation && playerController != null && playerController.Id == PlayerController.Id)
        {
            PlayAnimation(ANIM_TRIGGER_HIT);
        }
    }
    #endregion Events
}
