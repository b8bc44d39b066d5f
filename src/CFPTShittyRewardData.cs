/*
 * Serializable entry of time, prize and chest id, zero or empty by default.
 */
using System;
using UnityEngine;

[Serializable]
public class CFPTShittyRewardData : DBData
{
    public int Time;
    public int Prize;
    public string ChestId;

    public CFPTShittyRewardData()
    {
        Time = 0;
        Prize = 0;
        ChestId = string.Empty;
    }
}
