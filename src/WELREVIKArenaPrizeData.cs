using System;

[Serializable]
public class WELREVIKArenaPrizeData
{
    /// <summary>
    /// Coins and points awarded by the arena.
    /// </summary>
    public int Coins;

    public int Points;

    public WELREVIKArenaPrizeData()
    {
        Coins = 0;
        Points = 0;
    }
}
