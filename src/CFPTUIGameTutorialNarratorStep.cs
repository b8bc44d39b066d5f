/*
 * Narrator step that fires an optional narrator animation trigger when shown and succeeds on Tap
 * without checking whether it has been shown.
 */
using UnityEngine;

public class CFPTUIGameTutorialNarratorStep : CFPTGameTutorialStep
{
    public string AnimationTrigger;
    public Animator NarratorAnimator;
    protected override void Show()
    {
        base.Show();
        if (NarratorAnimator != null && string.IsNullOrEmpty(AnimationTrigger) == false)
        {
            NarratorAnimator.SetTrigger(AnimationTrigger);
        }
    }

    public void Tap() {
        Success();
    }
}
