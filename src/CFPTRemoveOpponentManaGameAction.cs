/*
 * Game action that drains mana from each opponent captured in Activate and, when
 * AddManaToCurrentPlayer is set, gives it to the card's owner. StartAction drains only when
 * IsLifetimeAction is false, while each UpdateAction call drains again.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTRemoveOpponentManaGameAction : CFPTGameAction {
  public List<CFPTPlayerController> OpponentPlayers;
  public bool AddManaToCurrentPlayer;
  public CFPTRemoveOpponentManaGameAction( ) {
  }

  public override void Activate( ) {
    base.Activate( );
    this.OpponentPlayers = base.GetOpponentPlayers( );
  }

  public override void StartAction( ) {
    base.StartAction( );
    if ( !base.IsLifetimeAction ) {
      this.RemoveOpponentMana( );
    }
  }

  public override void UpdateAction( ) {
    base.UpdateAction( );
    this.RemoveOpponentMana( );
  }

  protected virtual void RemoveOpponentMana( ) {
    CFPTPlayerController opponentPlayer;
    if ( this.GameCard != null
        && this.GameCard.PlayerController != null
        && this.OpponentPlayers != null
        && this.OpponentPlayers.Count > 0
        ) {
      // Read once per pass; the owner gains it once per non-null opponent, so two opponents
      // drained of 3 each give the owner 6.
      float spentMana = this.GetAmount( );
      using(
          List<CFPTPlayerController>.Enumerator enumerator =
              this.OpponentPlayers.GetEnumerator( ) ) {
        while ( enumerator.MoveNext( ) ) {
          opponentPlayer = enumerator.Current;
          if ( opponentPlayer != null ) {
            opponentPlayer.ApplyMana( -spentMana );
            if ( this.AddManaToCurrentPlayer ) {
              this.GameCard.PlayerController.ApplyMana( spentMana );
            }
          }
        }
      }
    } else {
      // Also reached when the card or its owner is missing, not only when there are no opponents.
      Debug.LogWarning( "[CFPTDamageGameAction] There is no opponent to apply damage." );
    }
  }
}
