using UnityEngine;

/// <summary>
/// Lose result pop-up; ShowActions only passes through to the shared battle-finish behaviour.
/// </summary>
public class CFPTUILosePopUpController : CFPTUIBattleFinishPopUpController
{
    /// <summary>
    /// Shows the actions.
    /// </summary>
    protected override void ShowActions()
    {
        base.ShowActions();
    }
}
