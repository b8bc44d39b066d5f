/*
 * Shows the end-of-battle popup with the winner, the loser and the reward, each in its own child
 * controller. Player data must be set through the setters before the popup is shown. The reward
 * comes from the reward manager's pending list when the popup is shown, or later from the
 * OnRewardApplied event. In both cases the pending list is cleared and the popup re-initialised.
 * Continue leaves for the main menu scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIBattleFinishPopUpController : UIPopUpController
{
    /// <summary>
    /// Winner player Info Controller.
    /// </summary>
    public CFPTUIPlayerInfoController WinnerInfoController;

    /// <summary>
    /// Loser player Info Controller.
    /// </summary>
    public CFPTUIPlayerInfoController LoserInfoController;

    /// <summary>
    /// Reward info controller.
    /// </summary>
    public CFPTUIRewardInfoController RewardInfoController;

    /// <summary>
    /// Winner player data.
    /// </summary>
    protected CFPTPlayerData WinnerPlayerData;

    /// <summary>
    /// Loser player data.
    /// </summary>
    protected CFPTPlayerData LoserPlayerData;

    /// <summary>
    /// Reward data.
    /// </summary>
    protected CFPTRewardData RewardData;

    protected override void BindEvents()
    {
        base.BindEvents();

        // The handler is attached to a static event, so it must be detached in UnBindEvents or a
        // closed popup would keep receiving rewards.
        CFPTRewardManagerImpl.OnRewardApplied += CFPTRewardManagerImpl_OnRewardApplied;
    }

    protected override void UnBindEvents()
    {
        CFPTRewardManagerImpl.OnRewardApplied -= CFPTRewardManagerImpl_OnRewardApplied;

        base.UnBindEvents();
    }

    /// <summary>
    /// Loads UI controllers.
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();
    }

    /// <summary>
    /// On show actions.
    /// </summary>
    protected override void ShowActions()
    {
        base.ShowActions();

        // Only the first pending reward is displayed, and the whole pending list is then cleared.
        List<CFPTRewardData> rewards = Singleton<CFPTRewardManagerImpl>.Instance.GetPengindRewards();

        if (rewards != null && rewards.Count > 0)
        {
            SetRewardData(rewards[0]);
            Singleton<CFPTRewardManagerImpl>.Instance.CleanPendingRewards();
        }

        // Init runs after the reward is chosen, so InitControllers passes the fresh reward to its
        // child.
        Init(true);
    }

    /// <summary>
    /// Inits UI text controllers.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();

        if (WinnerInfoController != null)
        {
            WinnerInfoController.SetPlayerData(WinnerPlayerData);
            WinnerInfoController.Init(true);
        }

        if (LoserInfoController != null)
        {
            LoserInfoController.SetPlayerData(LoserPlayerData);
            LoserInfoController.Init(true);
        }

        if (RewardInfoController != null)
        {
            RewardInfoController.SetRewardData(RewardData);
            RewardInfoController.Init(true);
        }

        Refresh();
    }

    /// <summary>
    /// Refresh UI controllers.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        // Data is pushed again before each child refresh, so values set through the setters after
        // Init still appear.
        if (WinnerInfoController != null)
        {
            WinnerInfoController.SetPlayerData(WinnerPlayerData);
            WinnerInfoController.Refresh();
        }

        if (LoserInfoController != null)
        {
            LoserInfoController.SetPlayerData(LoserPlayerData);
            LoserInfoController.Refresh();
        }

        if (RewardInfoController != null)
        {
            RewardInfoController.SetRewardData(RewardData);
            RewardInfoController.Refresh();
        }
    }

    public virtual void Continue()
    {
        Debug.Log("[" + GetType().Name + "] Continuing...");
        // Passing true to SwitchScene is part of the loading manager's call; the main menu scene
        // is chosen by its enum index.
        Singleton<CFPTLoadingManager>.Instance.SwitchScene((int)CFPTSceneEnum.MainMenu, true);
    }

    public void SetRewardData(CFPTRewardData rewardData)
    {
        RewardData = rewardData;
    }

    public void SetWinnerPlayerData(CFPTPlayerData playerData)
    {
        WinnerPlayerData = playerData;
    }

    public void SetLoserPlayerData(CFPTPlayerData playerData)
    {
        LoserPlayerData = playerData;
    }

    /// <summary>
    /// A reward applied while the popup is open replaces the shown one, and a null reward is
    /// ignored.
    /// </summary>
    protected void CFPTRewardManagerImpl_OnRewardApplied(CFPTRewardData rewardData)
    {
        if (rewardData != null)
        {
            SetRewardData(rewardData);
            Singleton<CFPTRewardManagerImpl>.Instance.CleanPendingRewards();
            Init(true);
        }
    }
}
