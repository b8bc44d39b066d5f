using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Deals the level amount plus the owner's attack extra points either to a targeted creature or,
/// failing that, to every living opponent. Damage is dealt once at start unless it is a lifetime
/// action, and again on every update. Opponents hit are switched to the Damaged state, and
/// FinishAction sets living opponents back to Normal while the action is still started. The
/// opponent list is gathered at Activate, so Activate must come before any damage to players.
/// </summary>
public class CFPTDamageGameAction : CFPTGameAction
{
    public List<CFPTPlayerController> OpponentPlayers;

    public override void Activate()
    {
        base.Activate();

        OpponentPlayers = GetOpponentPlayers();
    }

    public override void StartAction()
    {       
        base.StartAction();

        if (!IsLifetimeAction)
        {
            ApplyDamageToAllOpponents();
        }
    }

    public override void UpdateAction()
    {
        base.UpdateAction();

        ApplyDamageToAllOpponents();
    }

    public override void FinishAction()
    {
        // Leave character to normal state
        if (IsStarted && OpponentPlayers != null && OpponentPlayers.Count > 0)
        {
            foreach (CFPTPlayerController opponentPlayer in OpponentPlayers)
            {                
                if (opponentPlayer.IsAlive)
                {
                    opponentPlayer.CurrentGameCharacter.ApplyNewState(CFPTCharacterState.Normal, false);
                }
            }
        }

        // Runs after the state reset, because base.FinishAction clears IsStarted, which the reset
        // check needs.
        base.FinishAction();
    }

    protected virtual void ApplyDamageToAllOpponents(float deltaTime = 1.0f)
    {
        float amount = GetAmount();

        // Example: a level amount of 4 and attack extra points of 3 deal 7. This requires the card
        // to have an owner.
        amount += PlayerController.Data.CurrentData.AttackExtraPoints;
        bool applied = false;

        // Let's see if I'm targeting a creature (I need to this because the "empty spaces" aren't considered cards and can be selected)
        GameObject targetGO = GameCard.GetTargetGO();

        if (targetGO != null)
        {
            CFPTGameCreature targetCreature = targetGO.GetComponent<CFPTGameCreature>();

            if (targetCreature != null)
            {
                targetCreature.ApplyDamage(amount);
                applied = true;
            }
        }

        // A creature hit takes the whole amount, and no opponent player is damaged.
        if (!applied)
        {
            if (OpponentPlayers != null && OpponentPlayers.Count > 0)
            {        
                foreach (CFPTPlayerController opponentPlayer in OpponentPlayers)
                {
                    if (opponentPlayer.IsAlive)
                    {
                        opponentPlayer.ApplyDamage(this, amount, true);
                        // Update state to damaged
                        opponentPlayer.CurrentGameCharacter.ApplyNewState(CFPTCharacterState.Damaged, false);
                    }
                }
            }
            else
            {
                Debug.LogWarning(string.Format("[{0}] There is no opponent to apply damage.", this.GetType().Name));
            }
        }        
    }
}
