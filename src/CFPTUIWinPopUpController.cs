using UnityEngine;

/// <summary>
/// Keeps the default battle-finish behaviour and adds nothing for a win.
/// </summary>
public class CFPTUIWinPopUpController : CFPTUIBattleFinishPopUpController
{
    protected override void ShowActions()
    {
        // -->Make default battle finish actions
        base.ShowActions();
        // <--Make default battle finish actions
    }
}
