/*
 * Game action that heals the card's owner and damages one opponent, found through
 * GetOpponentPlayer, by the same amount. StartAction does this only when IsLifetimeAction is
 * false, and each UpdateAction call does it again.
 */
using UnityEngine;

public class CFPTVampGameAction : CFPTGameAction {
  public CFPTVampGameAction( ) {
  }

  public override void Activate( ) {
    base.Activate( );
  }

  public override void StartAction( ) {
    base.StartAction( );
    if ( !base.IsLifetimeAction ) {
      this.VampAllOpponents( );
    }
  }

  public override void UpdateAction( ) {
    base.UpdateAction( );
    this.VampAllOpponents( );
  }

  protected virtual void VampAllOpponents( ) {
    CFPTPlayerController opponentPlayer;
    if ( this.GameCard != null&& this.GameCard.PlayerController != null ) {
      // The base amount plus the owner's AttackExtraPoints: with 5 and 2, the owner heals 7 and
      // the opponent takes 7.
      float amount =
          this.GetAmount( )
          + this.GameCard.PlayerController.Data.CurrentData.AttackExtraPoints;
      // Healing comes before the opponent lookup, so the owner is healed even when no opponent is
      // found and only the warning follows.
      this.GameCard.PlayerController.ApplyHealth( amount );
      opponentPlayer =
          this.GameCard.PlayerController.GetOpponentPlayer();
      if ( opponentPlayer != null ) {
        opponentPlayer.ApplyDamage( this, amount, true );
        return;
      }

      Debug.LogWarning(
          "["
          + base.GetType( ).Name
          + "] There is no opponent to apply damage."
          );
    } else {
      Debug.LogWarning(
          "["
          + base.GetType( ).Name
          + "] There is no player to apply health."
          );
    }
  }
}
