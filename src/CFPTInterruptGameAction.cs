/*
 * Game action that makes each opponent player interrupt all its cards, passing true to
 * InterruptAllCards. Opponents are captured in Activate, so Activate must run before StartAction
 * or UpdateAction. StartAction interrupts only when IsLifetimeAction is false, and every
 * UpdateAction call interrupts again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFPTInterruptGameAction : CFPTGameAction {
  public List<CFPTPlayerController> OpponentPlayers;
  public CFPTInterruptGameAction( ) {
  }

  public override void Activate( ) {
    base.Activate( );
    this.OpponentPlayers = base.GetOpponentPlayers( );
  }

  public override void StartAction( ) {
    base.StartAction( );
    if ( !base.IsLifetimeAction ) {
      this.InterruptDeployingCards( );
    }
  }

  public override void UpdateAction( ) {
    base.UpdateAction( );
    this.InterruptDeployingCards( );
  }

  protected virtual void InterruptDeployingCards( ) {
    if ( this.OpponentPlayers == null
        || this.OpponentPlayers.Count <= 0
        ) {
      Debug.LogWarning( "[CFPTDamageGameAction] There is no opponent to apply damage." );
      return;
    }

    using(
        List<CFPTPlayerController>.Enumerator enumerator =
            this.OpponentPlayers.GetEnumerator( ) ) {
      CFPTPlayerController opponentPlayer;
      while ( enumerator.MoveNext( ) ) {
        opponentPlayer = enumerator.Current;
        // Entries are used without a null check.
        opponentPlayer.InterruptAllCards( true );
      }
    }
  }
}
