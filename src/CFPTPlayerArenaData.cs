using System;
using UnityEngine;

/// <summary>
/// CFPTPlayerArenaData is a data model class that contains information about a player's arena data.
/// </summary>
[System.Serializable]
public class CFPTPlayerArenaData
{
    public string ArenaId;
    /// <summary>
    /// Points earned in this arena. AddPlayerArenaPoints keeps it from 0 up to the arena's pool
    /// size.
    /// </summary>
    public int PointsObtained;

    public CFPTPlayerArenaData()
    {
        ArenaId = string.Empty;
        PointsObtained = 0;
    }
}
