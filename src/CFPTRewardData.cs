using System;
using System.Collections.Generic;
using UnityEngine;

#region

#endregion
/// <summary>
/// A pending reward record. Experience and HardCoins keep their default of zero unless set.
/// </summary>
public class CFPTRewardData
{
    public String RewardId;               //Id of the Reward
    public String ArenaId;
    public int SoftCoins;                 //Soft coins of the reward
    public int HardCoins;                 //Hard coins of the reward
    public float Experience;              //Experience of the reward
    public int Points;                    //Points of the reward
    public List<CFPTChestCategory> Chests;//Chests of the reward

    public CFPTRewardData()
    {
        RewardId = String.Empty;
        ArenaId = String.Empty;
        SoftCoins = 0;
        Points = 0;
        Chests = new List<CFPTChestCategory>();
    }
}
