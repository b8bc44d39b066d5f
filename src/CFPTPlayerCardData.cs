using System;
using UnityEngine;

/// <summary>
/// CFPTPlayerCardData is a data model class that contains information about a player's card data.
/// </summary>
[System.Serializable]
public class CFPTPlayerCardData
{
    public string Id;
    public int Level;
    /// <summary>
    /// Progress toward the next level. An upgrade subtracts the level's threshold from it.
    /// </summary>
    public float Experience;

    public CFPTPlayerCardData()
    {
        Id = string.Empty;
        Level = 0;
        Experience = 0.0f;
    }
}
