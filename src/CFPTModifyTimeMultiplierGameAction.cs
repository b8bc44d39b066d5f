/*
 * Game action that lowers each opponent's VirtualTimeMultiplier by an amount and adds the same
 * amount back on restore. The opponents and the amount are both captured in Activate. The change
 * is applied on StartAction only while IsStarted is false, and it runs before the base start.
 */
using System;
using System.Collections.Generic;

public class CFPTModifyTimeMultiplierGameAction : CFPTDamageGameAction {
  /// <summary>
  /// Captured once in Activate; the same value is subtracted and later added back, so the pair
  /// cancels out even if GetAmount would later return something else.
  /// </summary>
  protected float currentAmount;
  public CFPTModifyTimeMultiplierGameAction( ) {
  }

  public override void Activate( ) {
    base.Activate( );
    this.OpponentPlayers = base.GetOpponentPlayers( );
    this.currentAmount = this.GetAmount( );
  }

  public override void StartAction( ) {
    // Checked before base.StartAction so that a repeated StartAction, once the action has started,
    // does not subtract a second time.
    if ( !base.IsStarted ) {
      this.ModifyTimeMultiplier( );
    }

    base.StartAction( );
  }

  /// <summary>
  /// Restoring adds currentAmount back, undoing ModifyTimeMultiplier; e.g. 1.0 minus 0.3 gives 0.7,
  /// and restore returns it to 1.0.
  /// </summary>
  protected override void RestoreAction( ) {
    base.RestoreAction( );
    this.ResetTimeMultiplier( );
  }

  protected void ModifyTimeMultiplier( ) {
    if ( this.OpponentPlayers == null
        || this.OpponentPlayers.Count <= 0
        ) {
      return;
    }

    using(
        List<CFPTPlayerController>.Enumerator enumerator =
            this.OpponentPlayers.GetEnumerator( ) ) {
      CFPTPlayerController currentPlayer;
      while ( enumerator.MoveNext( ) ) {
        currentPlayer = enumerator.Current;
        currentPlayer.Data.CurrentData.VirtualTimeMultiplier -= this.currentAmount;
      }
    }
  }

  protected void ResetTimeMultiplier( ) {
    if ( this.OpponentPlayers == null
        || this.OpponentPlayers.Count <= 0
        ) {
      return;
    }

    using(
        List<CFPTPlayerController>.Enumerator enumerator =
            this.OpponentPlayers.GetEnumerator( ) ) {
      CFPTPlayerController currentPlayer;
      while ( enumerator.MoveNext( ) ) {
        currentPlayer = enumerator.Current;
        currentPlayer.Data.CurrentData.VirtualTimeMultiplier += this.currentAmount;
      }
    }
  }
}
