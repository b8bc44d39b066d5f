/*
 * Game action that stuns each opponent captured in Activate when it starts and unstuns them when
 * it finishes.
 */
using System;
using System.Collections.Generic;

public class CFPTStunGameAction : CFPTGameAction {
  public List<CFPTPlayerController> OpponentPlayers;
  public CFPTStunGameAction( ) {
  }

  public override void Activate( ) {
    base.Activate( );
    this.OpponentPlayers = base.GetOpponentPlayers( );
  }

  public override void StartAction( ) {
    base.StartAction( );
    this.StunPlayerController( true );
  }

  public override void FinishAction( ) {
    // Unstuns unless the action was cancelled and never started; every other combination of
    // IsStarted and IsCancelled unstuns.
    if ( base.IsStarted || !base.IsCancelled ) {
      this.StunPlayerController( false );
    }
    base.FinishAction( );
  }

  protected virtual void StunPlayerController( bool stunned ) {
    if ( this.OpponentPlayers == null || this.OpponentPlayers.Count <= 0 ) {
      return;
    }

    using(
        List<CFPTPlayerController>.Enumerator enumerator =
            this.OpponentPlayers.GetEnumerator( ) ) {
      CFPTPlayerController opponentPlayer;
      while ( enumerator.MoveNext( ) ) {
        opponentPlayer = enumerator.Current;
        opponentPlayer.Stun( stunned );
      }
    }
  }
}
