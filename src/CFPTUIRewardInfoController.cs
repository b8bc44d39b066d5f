/*
 * Shows a reward's chest and its soft coin, hard coin and points amounts by pushing data into four
 * child controllers. A caller hands over the reward through SetRewardData, which also fetches the
 * matching player chest from the player manager by the reward's id. The init and refresh passes
 * then copy the chest and the three amounts into the children. Reward and chest are kept in
 * fields, so a later Refresh shows whatever was set last.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIRewardInfoController : UIController
{
    #region Variables

    public CFPTUIChestController ChestController;
    public CFPTUIStaticCounterController SoftCoinPrizeCounterController;
    public CFPTUIStaticCounterController HardCoinPrizeCounterController;
    public CFPTUIStaticCounterController MedalsPrizeCounterController;

    /// <summary>
    /// Stays null until a reward is set through SetRewardData or a chest through
    /// SetPlayerChestData.
    /// </summary>
    protected CFPTPlayerChestData PlayerChestData;
    protected CFPTRewardData      RewardData;

    #endregion

    #region Methods

    /// <summary>
    /// Looks up the chest ahead of the base pass; with no reward set yet, LoadData leaves
    /// PlayerChestData as it was.
    /// </summary>
    protected override void LoadControllers()
    {
        LoadData();

        base.LoadControllers();
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        if (ChestController != null)
        {
            ChestController.SetPlayerChest(PlayerChestData);
            ChestController.Init();
        }

        // With no reward set, each counter is still initialised but keeps whatever type and value
        // it already had; amounts become text with ToString, e.g. 250 soft coins shows as "250".
        if (SoftCoinPrizeCounterController != null)
        {
            if (RewardData != null)
            {
                SoftCoinPrizeCounterController.SetType(CFPTUICounterType.SoftCoin);
                SoftCoinPrizeCounterController.SetValue(RewardData.SoftCoins.ToString());
            }

            SoftCoinPrizeCounterController.Init();
        }

        if (HardCoinPrizeCounterController != null)
        {
            if (RewardData != null)
            {
                HardCoinPrizeCounterController.SetType(CFPTUICounterType.HardCoin);
                HardCoinPrizeCounterController.SetValue(RewardData.HardCoins.ToString());
            }

            HardCoinPrizeCounterController.Init();
        }

        if (MedalsPrizeCounterController != null)
        {
            if (RewardData != null)
            {
                // The medals counter is given the Points type and the reward's Points amount.
                MedalsPrizeCounterController.SetType(CFPTUICounterType.Points);
                MedalsPrizeCounterController.SetValue(RewardData.Points.ToString());
            }

            MedalsPrizeCounterController.Init();
        }
    }

	public override void Refresh()
	{
		base.Refresh();

        // The chest is handed over again on every refresh, so a chest replaced after init is
        // picked up here.
        if (ChestController != null)
        {
            ChestController.SetPlayerChest(PlayerChestData);
            ChestController.Refresh();
        }

        if (SoftCoinPrizeCounterController != null)
        {
            if (RewardData != null)
            {
                SoftCoinPrizeCounterController.SetType(CFPTUICounterType.SoftCoin);
                SoftCoinPrizeCounterController.SetValue(RewardData.SoftCoins.ToString());
            }

            SoftCoinPrizeCounterController.Refresh();
        }

        if (HardCoinPrizeCounterController != null)
        {
            if (RewardData != null)
            {
                HardCoinPrizeCounterController.SetType(CFPTUICounterType.HardCoin);
                HardCoinPrizeCounterController.SetValue(RewardData.HardCoins.ToString());
            }

            HardCoinPrizeCounterController.Refresh();
        }

        if (MedalsPrizeCounterController != null)
        {
            if (RewardData != null)
            {
                MedalsPrizeCounterController.SetType(CFPTUICounterType.Points);
                MedalsPrizeCounterController.SetValue(RewardData.Points.ToString());
            }

            MedalsPrizeCounterController.Refresh();
        }
    }
		
	#region Data

	protected void LoadData()
    {
		if (RewardData != null) 
		{			
			CFPTPlayerChestData playerChestData = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerChest(RewardData.RewardId);
			SetPlayerChestData(playerChestData);
		}
    }

	/// <summary>
	/// Replaces the reward and looks up its chest at once; nothing on screen changes until the next
	/// Init or Refresh.
	/// </summary>
	public void SetRewardData(CFPTRewardData rewardData)
	{
		RewardData = rewardData;
		LoadData();
	}

	public void SetPlayerChestData(CFPTPlayerChestData playerChestData)
	{
		PlayerChestData = playerChestData;	
	}
    #endregion

    #endregion
}
