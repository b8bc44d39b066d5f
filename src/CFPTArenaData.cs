/*
 * Serializable data for one arena: name, thumbnail resource paths, scenario, weighted chests,
 * points pool, entry rules, prize, unlocked cards and special, music and reward config. The
 * constructor gives strings empty values, lists new instances and most nested configs new
 * instances, and the two getters turn the thumbnail paths into sprites loaded from Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CFPTArenaData : DBData
{
    public string Name;

    public string EnableThumbnail;

    public string DisableThumbnail;

    public string ScenarioId;

    public List<CFPTArenaChest> ArenaChests;

    public int PointsPoolSize;

    public CFPTArenaAccesRequirementData AccesRequirementData;

    public CFPTArenaPrizeData ArenaPrizeData;

    public List<string> UnlockedCards;

    public CFPTArenaSpecialConfigData SpecialConfig;

    public CFPTMusicConfigData MusicConfig;

    public CFPTShittyRewardData RewardData;

    public CFPTArenaData()
    {
        Name = string.Empty;
        EnableThumbnail = string.Empty;
        DisableThumbnail = string.Empty;
        ScenarioId = string.Empty;
        ArenaChests = new List<CFPTArenaChest>();
        PointsPoolSize = 0;
        AccesRequirementData = new CFPTArenaAccesRequirementData();
        ArenaPrizeData = new CFPTArenaPrizeData();
        UnlockedCards = new List<string>();
        SpecialConfig = new CFPTArenaSpecialConfigData();
        MusicConfig = new CFPTMusicConfigData();
    }

    /// <summary>
    /// An empty path returns null without loading; Resources.Load gives null when no sprite is at
    /// the path, and any exception is logged and null returned, so callers have to handle null.
    /// </summary>
    public Sprite GetEnableThumbnailSprite()
    {
        Sprite result = null;
        
        if (!string.IsNullOrEmpty(EnableThumbnail))
        {
            try
            {
                result = Resources.Load<Sprite>(EnableThumbnail);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        
        return result;
    }

    public Sprite GetDisableThumbnailSprite()
    {
        Sprite result = null;
        
        if (!string.IsNullOrEmpty(DisableThumbnail))
        {
            try
            {
                result = Resources.Load<Sprite>(DisableThumbnail);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        
        return result;
    }
}
