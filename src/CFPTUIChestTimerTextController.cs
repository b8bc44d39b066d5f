/*
 * Countdown label for a chest timer, with a price label next to it. It subscribes to the static
 * OnChestTimeUpdated event. On each update it passes the new time to CalculateNewtime in the base
 * class and recomputes the price through the chest manager. UpdateTimer picks a format based on
 * the largest non-zero unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIChestTimerTextController : CFPTUITimerTextBase
{
    public Text PriceText;

    #region Initialization

    protected override void BindEvents()
    {
        CFPTChestTimerController.OnChestTimeUpdated += HandheldOnChestTimeUpdated;
    }

    protected override void UnBindEvents()
    {
        CFPTChestTimerController.OnChestTimeUpdated -= HandheldOnChestTimeUpdated;
    }
    #endregion

    #region UI Actions

    protected override void UpdateTimer(int hours, int minutes, int seconds)
    {
        base.UpdateTimer(hours, minutes, seconds);

        if (TimerText != null)
        {
            // For example, 1h 5m 30s uses HHMM_FORMAT with 1 and 5, 0h 5m 30s uses MMSS_FORMAT
            // with 5 and 30, and 0h 0m 30s uses SS_FORMAT with 30.
            if (hours > 0)
                TimerText.text = string.Format(HHMM_FORMAT, hours, minutes);
            else if (minutes > 0)
                TimerText.text = string.Format(MMSS_FORMAT, minutes, seconds);
            else
                TimerText.text = string.Format(SS_FORMAT, seconds);
        }
    }
    #endregion

    #region Protected Methods

    protected void UpdatePrice(int newPrice)
    {
        if (PriceText != null)
            PriceText.text = newPrice.ToString();
    }

    /// <summary>
    /// The chest definition is looked up again from the chest id on each call. A null player chest
    /// or an unknown id leaves PriceText unchanged.
    /// </summary>
    protected void CalculateNewPrice(CFPTPlayerChestData playerChestData)
    {
        if (playerChestData != null)
        {
            CFPTChestData chestData = Singleton<CFPTChestManagerImpl>.Instance.GetChestData(playerChestData.ChestId);
            if (chestData != null)
            {
                int newPrice = Singleton<CFPTChestManagerImpl>.Instance.GetChestPrice(chestData, playerChestData);
                UpdatePrice(newPrice);
            }
        }
    }
    #endregion

    #region Handlers

    /// <summary>
    /// Reacts to updates for whichever player chest the event carries. The time is handled before
    /// the price.
    /// </summary>
    protected void HandheldOnChestTimeUpdated(CFPTPlayerChestData playerChestData, double newtime)
    {
        CalculateNewtime(newtime);
        CalculateNewPrice(playerChestData);
    }
    #endregion
}
