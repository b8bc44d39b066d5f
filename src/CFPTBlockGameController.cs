/*
 * Decides whether the blocking pop-up should appear and shows it. Both methods do nothing useful
 * when no pop-up reference is assigned.
 */
using UnityEngine;

public class CFPTBlockGameController : Manager
{
    public CFPTUIBlockGamePopUpController BlockGamePopUp;

    public bool MustShowBlockDialog(CFPTConfigData configData)
    {
        return configData != null && configData.ShowBlockDialog && BlockGamePopUp != null;
    }

    public void ShowBlockDialog()
    {
        if (BlockGamePopUp != null)
        {
            BlockGamePopUp.Show();
        }
    }
}
