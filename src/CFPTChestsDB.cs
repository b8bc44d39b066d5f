/*
 * Asset-menu database of chest data. GetChestData scans DBValues in order and returns the first
 * chest whose Id equals the given id, or null for an empty id, an empty database or no match.
 */
using System;
using UnityEngine;

#region

#endregion

[CreateAssetMenu(fileName = "CFPTChestsDB", menuName = "CFPTAssets/ChestsDB", order = 1)]
public class CFPTChestsDB : DataBase<CFPTChestData>
{
    #region Public Methods

    public CFPTChestData GetChestData(string chestId)
    {
        CFPTChestData chest = null;
        if (string.IsNullOrEmpty(chestId) == false && DBValues != null && DBValues.Count > 0)
        {
            foreach (CFPTChestData ch in DBValues)
            {
                if (ch != null && ch.Id.Equals(chestId))
                {
                    chest = ch;
                    break;
                }
            }
        }

        return chest;
    }

    #endregion
}
