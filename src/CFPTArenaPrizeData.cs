/*
 * Serializable prize of coins and points, both zero by default.
 */
using System;

[Serializable]
public class CFPTArenaPrizeData
{
    public int Coins;

    public int Points;

    public CFPTArenaPrizeData()
    {
        Coins = 0;
        Points = 0;
    }
}
