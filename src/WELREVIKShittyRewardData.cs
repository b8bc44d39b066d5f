using System;
using UnityEngine;

[Serializable]
public class WELREVIKShittyRewardData : DBData
{
    /// <summary>
    /// All values start at zero, and ChestId starts empty.
    /// </summary>
    public int Time;
    public int Prize;
    public string ChestId;

    public WELREVIKShittyRewardData()
    {
        Time = 0;
        Prize = 0;
        ChestId = string.Empty;
    }
}
