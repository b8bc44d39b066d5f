/*
 * Behaviour that drives the reward and chest managers by hand. GenerateReward creates a reward for
 * arenaId, ApplyReward applies it by id, GenerateLootChest rolls loot for its chests, and
 * ApplyLootChest applies that loot. The steps depend on that order, since each reads fields set by
 * the one before.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFPTRewardTest : MonoBehaviour
{
    public CFPTRewardData rewardData;
    public String arenaId;
    public List<CFPTChestItem> loot;

    protected CFPTChestData chestData;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GenerateReward()
    {
        rewardData = Singleton<CFPTRewardManagerImpl>.Instance.CreateReward(arenaId);
    }

    public void ApplyReward()
    {
        Singleton<CFPTRewardManagerImpl>.Instance.ApplyReward(rewardData.RewardId);
    }

    public void GenerateLootChest()
    {
        if (rewardData != null && rewardData.Chests != null && rewardData.Chests.Count > 0)
        {
            // Each chest category overwrites chestData and loot, so only the last chest's loot
            // stays for ApplyLootChest.
            foreach (CFPTChestCategory chest in rewardData.Chests)
            {
                chestData = Singleton<CFPTChestManagerImpl>.Instance.GetChestData(chest);
                if (chestData != null)
                {
                    loot = Singleton<CFPTChestManagerImpl>.Instance.GetChestLoot(chestData);
                }
                else
                {
                    loot = null;
                    Debug.LogError("CHEST DATA ES NULO");
                }
            }
        }
        else
        {
            Debug.LogError("REWARD DATA O REWARDDATA.CHESTS ES NULO");
        }
    }

    public void ApplyLootChest()
    {
        if (loot != null && loot.Count > 0)
        {
            Singleton<CFPTChestManagerImpl>.Instance.ApplyChestLoot(chestData.Id, loot);
        }
        else
        {
            Debug.LogError("LOOT ES NULO");
        }
    }
}
