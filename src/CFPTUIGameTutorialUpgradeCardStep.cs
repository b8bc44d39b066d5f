/*
 * Tutorial step whose Tap finds the card upgrade panel in the scene, succeeds the step and
 * upgrades the card; without the panel it does nothing.
 */
using UnityEngine;

public class CFPTUIGameTutorialUpgradeCardStep : CFPTGameTutorialStep
{
    public void Tap()
    {
        CFPTUICardUpgradeController upgradeController = Object.FindObjectOfType<CFPTUICardUpgradeController>();
        if (upgradeController != null)
        {
            Success();
            upgradeController.UpgradeCard();
        }
    }
}
