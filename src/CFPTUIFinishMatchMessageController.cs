/*
 * Brief end-of-match message that closes itself after TimeToDissapear seconds and then opens the
 * win or lose popup, chosen by HasWon. Both popups receive the winner's and the loser's data.
 * HasWon and the player data are read when the message closes, so they must be set before the
 * delay ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIFinishMatchMessageController : UIPopUpController
{
    public CFPTUIWinPopUpController WinPopUp;
    public CFPTUILosePopUpController LosePopUp;
    public float TimeToDissapear = 3;
    public bool HasWon;

    protected CFPTPlayerData winnerPlayerData;
    protected CFPTPlayerData loserPlayerData;

    #region UI Actions

    protected override void ShowActions()
    {
        base.ShowActions();

        // A new close coroutine starts on every Show.
        StartCoroutine(CloseCoroutine());
    }

    protected override void CloseActions()
    {
        // The result popup is configured and shown before the base close runs.
        if (HasWon)
        {
            if (WinPopUp != null)
            {
                WinPopUp.SetWinnerPlayerData(winnerPlayerData);
                WinPopUp.SetLoserPlayerData(loserPlayerData);
                WinPopUp.Show();
            }
        }
        else
        {
            if (LosePopUp != null)
            {
                LosePopUp.SetLoserPlayerData(loserPlayerData);
                LosePopUp.SetWinnerPlayerData(winnerPlayerData);
                LosePopUp.Show();
            }
        }

        base.CloseActions();
    }
    #endregion

    #region Coroutines

    protected IEnumerator CloseCoroutine()
    {
        // WaitForSeconds uses scaled time, so a paused time scale delays the close.
        yield return new WaitForSeconds(TimeToDissapear);
        Close();
    }
    #endregion

    #region Public Methods

    public void SetWinnerPlayerData(CFPTPlayerData playerData)
    {
        // A null argument is ignored and the previous player data is kept.
        if (playerData != null)
            winnerPlayerData = playerData;
    }

    public void SetLoserPlayerData(CFPTPlayerData playerData)
    {
        if (playerData != null)
            loserPlayerData = playerData;
    }
    #endregion
}
