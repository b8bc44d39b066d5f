/*
 * Damage action that marks the acting player's current character as Poisoned on start and sets it
 * back to Normal on finish, before the base finish runs. After each damage pass, PlayAnimation is
 * turned off.
 */
using UnityEngine;

public class CFPTPoisonGameAction : CFPTDamageGameAction {
  public CFPTPoisonGameAction( ) {
  }

  public override void StartAction( ) {
    base.StartAction( );
    this.PlayerController.CurrentGameCharacter.ApplyNewState(
        CFPTCharacterState.Poisoned,
        false );
  }

  public override void UpdateAction( ) {
    base.UpdateAction( );
  }

  public override void FinishAction( ) {
    this.PlayerController.CurrentGameCharacter.ApplyNewState(
        CFPTCharacterState.Normal,
        true );
    base.FinishAction( );
  }

  protected override void ApplyDamageToAllOpponents( float deltaTime = 1f ) {
    base.ApplyDamageToAllOpponents( deltaTime );
    this.PlayAnimation = false;
  }
}
