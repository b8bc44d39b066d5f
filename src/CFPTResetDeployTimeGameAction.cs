/*
 * Game action that, on start, resets the deploy time of all cards for each opponent captured in
 * Activate. It acts only in StartAction and does no per-update work, so Activate must have run
 * before the start for any opponent to be affected.
 */
using System;
using System.Collections.Generic;

public class CFPTResetDeployTimeGameAction : CFPTGameAction {
  public List<CFPTPlayerController> OpponentPlayers;
  public CFPTResetDeployTimeGameAction( ) {
  }

  public override void Activate( ) {
    base.Activate( );
    this.OpponentPlayers = base.GetOpponentPlayers( );
  }

  public override void StartAction( ) {
    base.StartAction( );
    this.ResetDeployTime( );
  }

  protected virtual void ResetDeployTime( ) {
    if ( this.OpponentPlayers == null || this.OpponentPlayers.Count <= 0 ) {
      return;
    }

    using(
        List<CFPTPlayerController>.Enumerator enumerator =
            this.OpponentPlayers.GetEnumerator( ) ) {
      CFPTPlayerController opponentPlayer;
      while ( enumerator.MoveNext( ) ) {
        opponentPlayer = enumerator.Current;
        opponentPlayer.ResetAllCardsDeployTime( );
      }
    }
  }
}
