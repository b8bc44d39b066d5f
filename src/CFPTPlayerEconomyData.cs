using System;
using UnityEngine;

/// <summary>
/// CFPTPlayerEconomyData is a data model class that stores information about a player's economy.
/// </summary>
[Serializable]
public class CFPTPlayerEconomyData
{
    /// <summary>
    /// Two currency balances. Both start at 0 for a new player.
    /// </summary>
    public int HardCoins;
    public int SoftCoins;

    public CFPTPlayerEconomyData()
    {
        HardCoins = 0;
        SoftCoins = 0;
    }
}
