/*
 * Tutorial step that waits for a chest to become openable. Once the step has started, it succeeds
 * when any chest's timer finishes or any chest is purchased. Neither handler checks which chest
 * raised the event.
 */
using UnityEngine;

public class CFPTUIGameTutorialWaitForChestUnlockedStep : CFPTGameTutorialStep
{
    protected override void BindEvents()
    {
        base.BindEvents();

        CFPTChestTimerController.OnChestTimeFinished += CFPTChestTimerController_OnChestTimeFinished;
        CFPTUIChestInfoController.OnChestPurchased += CFPTUIChestInfoController_OnChestPurchased;
    }

    protected override void UnBindEvents()
    {
        CFPTChestTimerController.OnChestTimeFinished -= CFPTChestTimerController_OnChestTimeFinished;
        CFPTUIChestInfoController.OnChestPurchased -= CFPTUIChestInfoController_OnChestPurchased;

        base.UnBindEvents();
    }

    protected void CFPTChestTimerController_OnChestTimeFinished(CFPTPlayerChestData playerChestData)
    {
        if (playerChestData != null && IsStarted)
        {
            Success();
        }
    }

    protected void CFPTUIChestInfoController_OnChestPurchased(CFPTPlayerChestData playerChestData, CFPTChestData chestData)
    {
        // Both the player chest and its chest data must be non-null to count.
        if (IsStarted && playerChestData != null && chestData != null)
        {
            Success();
        }
    }
}
