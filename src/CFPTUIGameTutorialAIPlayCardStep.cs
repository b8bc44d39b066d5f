/*
 * Tutorial step in which the opponent plays a card. On start it waits two seconds, then, if CardId
 * is set and the game mode has more than one controller, calls PlayOutsideCard on Player02 with
 * that id. Showing also fires an optional narrator animation trigger. Tap succeeds only while the
 * step is both started and shown, so a tap before it appears is ignored.
 */
using System.Collections;
using UnityEngine;

public class CFPTUIGameTutorialAIPlayCardStep : CFPTGameTutorialStep
{
    public string CardId;
    public Animator NarratorAnimator;
    public string AnimationTrigger;
    protected override void StartActions()
    {
        base.StartActions();
        StartCoroutine(PlayCard());
    }

    protected override void Show()
    {
        base.Show();
        if (NarratorAnimator != null && string.IsNullOrEmpty(AnimationTrigger) == false)
        {
            NarratorAnimator.SetTrigger(AnimationTrigger);
        }
    }

    public void Tap() {
        if (IsStarted && IsShowed) {
            Success();
        }
    }

    protected IEnumerator PlayCard() {
        yield return new WaitForSeconds(2f);
        if (string.IsNullOrEmpty(CardId) == false) {
            CFPTGameMode gameMode = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode;
            if (gameMode != null && gameMode.PlayerControllers != null && gameMode.PlayerControllers.Count > 1) {
                CFPTPlayerController playerController = gameMode.GetPlayerController(PlayerControllerId.Player02);
                if (playerController != null) {
                    playerController.PlayOutsideCard(CardId, 1f);
                }
            }
        }
    }
}
