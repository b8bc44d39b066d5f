/*
 * A serializable skin record with a resource path and a bonus list, and a ScriptableObject asset
 * that finds a skin by Id with a linear, case-sensitive scan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CFPTSkinData
{
    public string Id;
    public string SkinResourcePath;
    public List<CFPTBonusData> Bonuses;

    public CFPTSkinData()
    {
        Id = string.Empty;
        SkinResourcePath = string.Empty;
        Bonuses = new List<CFPTBonusData>();
    }
}

[CreateAssetMenu(fileName = "CFPTSkinsDB", menuName = "CFPTAssets/SkinsDB", order = 1)]
public class CFPTSkinsDB : ScriptableObject
{
    public List<CFPTSkinData> Skins;

    public CFPTSkinData GetSkinData(string skinId)
    {
        CFPTSkinData skinData = null;
        // A null or empty skinId, or an empty list, returns null. The first matching non-null
        // entry wins over any later duplicates.
        if (!string.IsNullOrEmpty(skinId) && Skins != null && Skins.Count > 0)
        {
            foreach (CFPTSkinData item in Skins)
            {
                if (item != null && !string.IsNullOrEmpty(item.Id) && item.Id.Equals(skinId))
                {
                    skinData = item;
                    break;
                }
            }
        }
        return skinData;
    }
}
