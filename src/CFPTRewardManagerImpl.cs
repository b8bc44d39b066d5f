/*
 * Creates and applies player rewards. When the user's controller wins, or another player dies, a
 * handler calls CreateReward for the arena id stored in player prefs. CreateReward picks a chest
 * by weight and queues the reward, and ApplyReward then finds it by id, credits coins, experience,
 * points and chests, and saves. GiveTimedReward separately pays the current arena's timed prize,
 * gated by CanGiveReward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region

#endregion

public class CFPTRewardManagerImpl : Manager
{
    /// <summary>
    /// Raised with each reward once ApplyReward has credited it, before the player data is saved.
    /// </summary>
    public static Action<CFPTRewardData> OnRewardApplied;
    /// <summary>
    /// CreateReward adds to this list and ApplyReward never removes from it; only
    /// CleanPendingRewards or a forced Init empties it.
    /// </summary>
    public List<CFPTRewardData> PendingRewards { get; protected set; }
    protected CFPTShittyRewardData CurrentArenaRewardData;

    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTPlayerController.OnPlayerWin += HandheldOnPlayerWin;
        CFPTPlayerController.OnPlayerDead += CFPTPlayerController_OnPlayerDead;
    }

    protected override void UnBindEvents()
    {
        CFPTPlayerController.OnPlayerWin -= HandheldOnPlayerWin;
        CFPTPlayerController.OnPlayerDead -= CFPTPlayerController_OnPlayerDead;
        base.UnBindEvents();
    }

    /// <summary>
    /// Runs once unless forced; a forced call replaces PendingRewards with a new empty list,
    /// dropping unapplied rewards.
    /// </summary>
    public override void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            IsInitialized = true;
            PendingRewards = new List<CFPTRewardData>();
        }
    }

    #region TIMED REWARD

    /// <summary>
    /// Takes the reward from the player's current arena and returns null with a warning when the
    /// arena or its reward is missing.
    /// </summary>
    public CFPTShittyRewardData GiveTimedReward()
    {
        CFPTShittyRewardData reward = null;
        String arenaId = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerArenaId();
        CFPTArenaData arenaData = Singleton<CFPTArenaManagerImpl>.Instance.GetArenaData(arenaId);
        if (arenaData != null)
        {
            reward = arenaData.RewardData;
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] Unable to find current arena. NULL.");
        }

        if (reward != null)
        {
            Debug.Log("[" + GetType().Name + "] Giving timed reward: " + reward.Prize);
            // Stamps the reward time as a file time even when Prize is zero, and saves the player
            // before any chest is opened.
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.LastRewardTime = DateTime.Now.ToFileTime();
            if (reward.Prize > 0)
            {
                // The float prize is floored, so a Prize of 12.7 adds 12 soft coins.
                Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins += Mathf.FloorToInt(reward.Prize);
            }

            Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();
            if (string.IsNullOrEmpty(reward.ChestId) == false)
            {
                Singleton<CFPTChestManagerImpl>.Instance.OpenChest(reward.ChestId);
            }
            else
            {
                Debug.LogWarning("[" + GetType().Name + "] Unable to give chest.");
            }

        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] Unable to give timed reward. NULL.");
        }

        return reward;
    }

    public bool CanGiveReward()
    {
        int timeLeft = Singleton<CFPTPlayerManagerImpl>.Instance.GetTimeLeftForNextReward();
        // Zero or negative time left means a reward is due.
        return timeLeft <= 0;
    }

    #endregion

    public CFPTRewardData CreateReward(string arenaId)
    {
        CFPTRewardData reward = null;
        // A missing AllTutorialComplete pref reads as -1, so only a stored 0 makes the player a
        // beginner once the tutorial manager reports completion.
        bool isBeginner = !Singleton<CFPTTutorialManagerImpl>.Instance.AllTutorialsCompleted() || PlayerPrefs.GetInt("AllTutorialComplete", -1) == 0;
        if (isBeginner && String.IsNullOrEmpty(arenaId))
        {
            // A beginner with no arena id falls back to this arena; anyone else with an empty id
            // gets a null reward.
            arenaId = "beginer";
        }
        if (String.IsNullOrEmpty(arenaId) == false)
        {
            CFPTArenaData arenaData = Singleton<CFPTArenaManagerImpl>.Instance.GetArenaData(arenaId);
            if (arenaData != null && arenaData.ArenaChests != null && arenaData.ArenaChests.Count > 0)
            {
                List<CFPTArenaChest> arenaChests = arenaData.ArenaChests;
                // Sorts the arena's own chest list in place before the weighted draw.
                arenaChests.Sort();

                float totalWeight = 0.0f;
                for (int i = 0; i < arenaChests.Count; i++)
                {
                    totalWeight += arenaChests[i].ChestWeight;
                }

                // Weighted draw: with weights 1 and 3 the total is 4. A roll of 2.5 passes the
                // first chest (sum 1) and stops at the second (sum 4), and a roll of 0 picks the
                // first.
                float randomRange = UnityEngine.Random.Range(0.0f, totalWeight);
                float sum = 0.0f;
                CFPTArenaChest chest = null;

                foreach (CFPTArenaChest arenaChest in arenaChests)
                {
                    if (arenaChest != null)
                    {
                        sum += arenaChest.ChestWeight;
                        if (randomRange <= sum)
                        {
                            chest = arenaChest;
                            break;
                        }
                    }
                }

                reward = new CFPTRewardData();
                reward.ArenaId = arenaId;
                // Joins the arena id, the chest category and the current local time text;
                // ApplyReward later finds the reward by this exact string.
                reward.RewardId = arenaId + chest.ChestCategory + "_" + DateTime.Now.ToLocalTime();
                // Experience and HardCoins keep their default of zero, so these rewards pay soft
                // coins, points and one chest.
                reward.SoftCoins = arenaData.ArenaPrizeData.Coins;
                // Adds the registration fee to the prize points: 30 prize points and a fee of 10
                // give 40.
                reward.Points = arenaData.ArenaPrizeData.Points + arenaData.AccesRequirementData.PointsRegistrationFee;
                reward.Chests.Add(chest.ChestCategory);

                if (PendingRewards == null)
                {
                    PendingRewards = new List<CFPTRewardData>();
                }
                PendingRewards.Add(reward);
            }
        }

        return reward;
    }

    /// <summary>
    /// Returns the live list, so changes made by callers affect the queue.
    /// </summary>
    public List<CFPTRewardData> GetPengindRewards()
    {
        return PendingRewards;
    }

    public void CleanPendingRewards()
    {
        if (PendingRewards != null)
        {
            PendingRewards.Clear();
        }
    }

    /// <summary>
    /// Applies only the first pending reward with a matching id; the player data is saved even when
    /// nothing matches.
    /// </summary>
    public void ApplyReward(String rewardId)
    {
        if (String.IsNullOrEmpty(rewardId) == false && PendingRewards != null && PendingRewards.Count > 0)
        {
            foreach (CFPTRewardData rewardData in PendingRewards)
            {
                if (rewardData != null && rewardData.RewardId.Equals(rewardId))
                {
                    Singleton<CFPTPlayerManagerImpl>.Instance.Player.Experience += rewardData.Experience;
                    Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.HardCoins += rewardData.HardCoins;
                    Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins += rewardData.SoftCoins;
                    var points = rewardData.Points;

                    // While this pref holds any text, the points become the arena's registration
                    // fee alone. The key is then deleted whether or not the arena was found, so
                    // the override covers a single reward.
                    if (!string.IsNullOrEmpty(PlayerPrefs.GetString("ArenaPoolSizeComplete", string.Empty)))
                    {
                        var arenaData = Singleton<CFPTArenaManagerImpl>.Instance.GetArenaData(rewardData.ArenaId);

                        if (arenaData != null)
                        {
                            points = arenaData.AccesRequirementData.PointsRegistrationFee;
                        }

                        PlayerPrefs.DeleteKey("ArenaPoolSizeComplete");
                    }

                    Singleton<CFPTPlayerManagerImpl>.Instance.AddPlayerArenaPoints(rewardData.ArenaId, points);
                    if (rewardData.Chests != null && rewardData.Chests.Count > 0)
                    {
                        // Calls AddChestToInventory once per chest entry, passing the whole reward
                        // each time.
                        foreach (CFPTChestCategory chest in rewardData.Chests)
                        {
                            Singleton<CFPTPlayerManagerImpl>.Instance.AddChestToInventory(rewardData);
                        }
                    }

                    if (OnRewardApplied != null)
                    {
                        OnRewardApplied(rewardData);
                    }

                    break;
                }
            }
        }

        Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();
    }

    #region ON GAME FINISHED

    /// <summary>
    /// Rewards only when the winning controller has the user's controller Id. The arena comes from
    /// the selectedArenaId pref, which is empty when unset.
    /// </summary>
    protected void HandheldOnPlayerWin(CFPTPlayerController playerController)
    {
        CFPTPlayerController userPlayer = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetUserPlayerController();
        if (playerController != null && userPlayer != null && userPlayer.Id == playerController.Id)
        {
            CFPTRewardData rewardData = CreateReward(PlayerPrefs.GetString("selectedArenaId"));
            if (rewardData != null)
            {
                ApplyReward(rewardData.RewardId);
            }
        }
    }
    /// <summary>
    /// Rewards the user each time a controller other than the user's dies, using the same arena
    /// pref as a win.
    /// </summary>
    protected void CFPTPlayerController_OnPlayerDead(CFPTPlayerController playerController)
    {
        CFPTPlayerController userPlayer = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetUserPlayerController();
        if (playerController != null && userPlayer != null && userPlayer.Id != playerController.Id)
        {
            CFPTRewardData rewardData = CreateReward(PlayerPrefs.GetString("selectedArenaId"));
            if (rewardData != null)
            {
                ApplyReward(rewardData.RewardId);
            }
        }
    }

    #endregion
}
