/*
 * Tutorial step that asks the player to play a card, and fires a trigger on the hand animator when
 * it is shown. Once shown, the next card played by Player01 decides the step: it succeeds if
 * CheckCardId is off or the played card's id equals CardId. Any other played card, including the
 * opponent's, fails it.
 */
using UnityEngine;

public class CFPTUIPlayCardGameTutorialStep : CFPTGameTutorialStep
{
    public bool CheckCardId;

    public string CardId;

    public string AnimationTrigger;

    public Animator HandAnimator;

    protected override void BindEvents()
    {
        base.BindEvents();

        CFPTGameCard.OnGameCardPlayed += CFPTGameCard_OnGameCardPlayed;
    }

    protected override void UnBindEvents()
    {
        CFPTGameCard.OnGameCardPlayed -= CFPTGameCard_OnGameCardPlayed;

        base.UnBindEvents();
    }

    protected override void Show()
    {
        base.Show();

        // The trigger fires only when both the animator and a trigger name are set.
        if (HandAnimator != null && !string.IsNullOrEmpty(AnimationTrigger))
        {
            HandAnimator.SetTrigger(AnimationTrigger);
        }
    }

    protected virtual void CFPTGameCard_OnGameCardPlayed(CFPTGameCard gameCard)
    {
        if (IsStarted && IsShowed)
        {
            // With CheckCardId on and CardId empty, no card can match, so every play fails the
            // step.
            if (gameCard != null && gameCard.PlayerController != null && gameCard.PlayerController.Id == PlayerControllerId.Player01
                && (!CheckCardId || (!string.IsNullOrEmpty(CardId) && !string.IsNullOrEmpty(gameCard.CardId) && gameCard.CardId.Equals(CardId))))
            {
                Success();
            }
            else
            {
                Fail();
            }
        }
    }
}
