/*
 * Shows the timing and price of one chest: total time, arena id, a live timer and the hard-coin
 * price. SetData only stores the two objects, so it must be called before Init or Refresh. When
 * either object is null, nothing is written.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIChestStateController : UIController
{
    public Text TotalTimeText;
    public Text ArenaText;
    public CFPTUIChestTimerTextController TimerController;
    public CFPTUIStaticCounterController PriceController;

    protected CFPTChestData chestData;
    protected CFPTPlayerChestData playerChestData;

    #region Base overrides

    protected override void InitControllers()
    {
        base.InitControllers();

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        if ((chestData != null) && (playerChestData != null))
        {
            if (TotalTimeText != null)
                TotalTimeText.text = chestData.TimeString;

            if (ArenaText != null)
                ArenaText.text = chestData.ArenaId;

            // The timer is initialised again on every Refresh, not only on the first one.
            if (TimerController != null)
                TimerController.Init();

            if (PriceController != null)
            {
                PriceController.SetType(CFPTUICounterType.HardCoin);
                PriceController.SetValue(Singleton<CFPTChestManagerImpl>.Instance.GetChestPrice(chestData, playerChestData).ToString());
            }
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Stores the data without redrawing; call Refresh afterwards to update the labels.
    /// </summary>
    public void SetData(CFPTPlayerChestData playerChestData, CFPTChestData chestData)
    {
        this.playerChestData = playerChestData;
        this.chestData = chestData;
    }
    #endregion
}
