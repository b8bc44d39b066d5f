using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game Creature Instancer component.
/// </summary>
public class CFPTGameCreatureInstancer : Manager {

    #region Members

    // The player controller.
    public CFPTPlayerController PlayerController;

    // The creature pivots.
    public List<GameObject> CreaturePivots;

    #endregion

    #region Methods

    // Bind events.
    protected override void BindEvents() {
        CFPTGameCard.OnGameCardPlayed += CFPTGameCard_OnGameCardPlayed;
    }

    // UnBind events.
    protected override void UnBindEvents() {
        CFPTGameCard.OnGameCardPlayed -= CFPTGameCard_OnGameCardPlayed;
    }

    // Creates the card creature for a given
    // game card.
    public virtual CFPTGameCreature CreateCardCreature(CFPTGameCard gameCard) {
        CFPTGameCreature creature = null;

        // Not null game card, crate the creature.
        if (gameCard != null) {
            // Check if creature has been instanciated.
            creature = Singleton<CFPTCreatureManagerImpl>.Instance.GetGameCreatureFromCardId(gameCard.CardId);

            // Not null, do something.
            if (creature != null) {
                // Creature corresponding with a game card.
                creature.CardId = gameCard.CardId;
                creature.GameCard = gameCard;

                // Load data.
                creature.transform.SetParent(GetCreaturePivot(creature));
                // Zero position and unit scale fit the creature to the pivot and undo the
                // template's transform.
                creature.transform.localPosition = Vector3.zero;
                creature.transform.localScale = Vector3.one;

                // Init.
                creature.Init(true);
                // Activating binds card events only now, after this card's play event was sent, so
                // the creature reacts only to later events.
                creature.gameObject.SetActive(true);
            } 
        } 

        return creature;
    }

    // Return a creature pivot for a game creature.
    public virtual Transform GetCreaturePivot(CFPTGameCreature creature) {
        // Falls back to this object when every pivot is taken, so creatures then stack on the
        // instancer.
        Transform creaturePivot = gameObject.transform;

        // Not null or empty pivots collection.
        if (CreaturePivots != null && CreaturePivots.Count > 0) {
            // Set the first pivot that has not any child as cretaure pivot.
            foreach (GameObject pivot in CreaturePivots) {
                // A pivot counts as free when it has no children at all.
                if (pivot != null && pivot.transform.childCount == 0) {
                    creaturePivot = pivot.transform;
                    break;
                }
            }
        }

        return creaturePivot;
    }

    #endregion

    #region Handlers

    // Invoked when a game card has been played.
    protected void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard) {
        // Only creature cards played by this instancer's own player are spawned, so each player's
        // instancer places only its own creatures.
        if (gameCard != null && gameCard.PlayerController != null && 
            PlayerController != null && PlayerController.Equals(gameCard.PlayerController) &&
            gameCard.CardData != null && gameCard.CardData.Category == CFPTCardCategory.Creature) {
            CreateCardCreature(gameCard);
        }
    }

    #endregion
}
