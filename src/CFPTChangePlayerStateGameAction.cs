/*
 * Puts the owning player into the configured character state when the action first starts and
 * removes it on restore, keyed by this card's id. AddPlayerState and RemovePlayerState are virtual
 * so subclasses can apply the state elsewhere; UpdateAction re-applies nothing.
 */
using UnityEngine;

public class CFPTChangePlayerStateGameAction : CFPTGameAction
{
    public CFPTCharacterState ChangePlayerStateTo;

    public override void Activate()
    {
        base.Activate();
    }

    public override void StartAction()
    {
        // Runs only before the first start, so repeated StartAction calls add the state once.
        if (!IsStarted)
        {
            AddPlayerState();
        }

        base.StartAction();
    }

    public override void UpdateAction()
    {
        base.UpdateAction();
    }

    protected override void RestoreAction()
    {
        base.RestoreAction();

        // Remove state
        if (GameCard != null && GameCard.PlayerController != null)
        {
            // This owner check also guards overriding RemovePlayerState implementations, which
            // then do not run when the card has no owner.
            RemovePlayerState();
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no character to restore state.", this.GetType().Name));
        }
    }

    protected virtual void AddPlayerState()
    {
        // Apply state
        if (GameCard != null && GameCard.PlayerController != null)
        {            
            GameCard.PlayerController.AddNewCharacterState(ChangePlayerStateTo, GameCard.CardId);
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to apply state.", this.GetType().Name));
        }
    }

    protected virtual void RemovePlayerState()
    {
        // Remove state
        if (GameCard != null && GameCard.PlayerController != null)
        {
            GameCard.PlayerController.RemoveCharacterState(GameCard.CardId);
        }
        else
        {
            Debug.LogWarning(string.Format("[{0}] There is no player to remove state.", this.GetType().Name));
        }
    }
}
