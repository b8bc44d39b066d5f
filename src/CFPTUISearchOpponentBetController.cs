/*
 * Plays the prize reveal for the selected arena once an opponent is found. LoadControllers looks
 * up the arena from the id stored in PlayerPrefs, and InitControllers then reads its prize coins,
 * so an arena must have been found. Refresh shows the effect and runs a coroutine that shows 0,
 * waits two seconds, shows the prize, waits two more, hides the effect and raises the static
 * OnOpponentFound event.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUISearchOpponentBetController : UIController
{
    #region PUBLIC_VARIABLES

    /// <summary>
    /// Static, so a listener hears the event from every instance. It is raised each time the
    /// coroutine completes, about 4 seconds after Refresh.
    /// </summary>
    public static System.Action OnOpponentFound;
    public Text BetText;
    public GameObject BetFx;

    #endregion

    #region PROTECTED_VARIABLES

    protected CFPTArenaData arenaData;
    protected int betCount;
    protected int totalBet;

    #endregion

    #region PROTECTED_METHODS

    protected override void LoadControllers()
    {
        base.LoadControllers();
        string selectedArena = PlayerPrefs.GetString("selectedArenaId");
        if (!string.IsNullOrEmpty(selectedArena))
        {
            arenaData = Singleton<CFPTDataManagerImpl>.Instance.GetArena(selectedArena);
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        betCount = 0;
        // arenaData is set only when a non-empty selected arena id was stored.
        totalBet = arenaData.ArenaPrizeData.Coins;
        Refresh();
        Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("UiMultiplayerFound", gameObject);
    }

    public override void Refresh()
    {
        base.Refresh();
        if (BetFx != null)
        {
            BetFx.SetActive(true);
        }
        // Every Refresh starts a new coroutine. Calls made before an earlier one finishes run side
        // by side, and each one raises OnOpponentFound when it ends.
        StartCoroutine(ChangeBetCounterCoroutine());
    }

    protected IEnumerator ChangeBetCounterCoroutine()
    {
        if (BetText != null)
        {
            BetText.text = "0";
        }

        Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("UiMultiplayerCoins", gameObject);

        yield return new WaitForSeconds(2f);

        if (BetText != null)
        {
            BetText.text = totalBet.ToString();
        }

        yield return new WaitForSeconds(2f);

        if (BetFx != null)
        {
            BetFx.SetActive(false);
        }

        if (OnOpponentFound != null)
        {
            OnOpponentFound();
        }
    }

    #endregion
}
