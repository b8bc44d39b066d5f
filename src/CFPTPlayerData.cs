using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// CFPTPlayerData stores all the data related to a player.
/// </summary>
[Serializable]
public class CFPTPlayerData : PlayerData
{
    public string Nickname;
    public int Level;
    public float Experience;
    public int Points;
    public string LastPlayedArena;
    /// <summary>
    /// Windows file time of the last reward. 0 means none yet.
    /// </summary>
    public long LastRewardTime;
    public CFPTPlayerEconomyData Economy;
    public CFPTPlayerSetupData Setup;
    public CFPTPlayerInventoryData Inventory;
    public List<CFPTPlayerSkillData> Skills;
    public List<CFPTPlayerArenaData> PlayerArenas;
    public CFPTPlayerControllerConfigData InitialControllerData;
    public CFPTPlayerControllerConfigData MaxControllerData;
    public CFPTPlayerSettingsData SettingsData;
    public List<string> CompletedTutorials;

    /// <summary>
    /// CFPTPlayerData constructor.
    /// </summary>
    public CFPTPlayerData()
    {
        Nickname = string.Empty;
        Level = 0;
        Experience = 0;
        Points = 0;
        LastPlayedArena = string.Empty;
        LastRewardTime = 0;
        Economy = new CFPTPlayerEconomyData();
        Setup = new CFPTPlayerSetupData();
        Inventory = new CFPTPlayerInventoryData();
        Skills = new List<CFPTPlayerSkillData>();
        PlayerArenas = new List<CFPTPlayerArenaData>();
        InitialControllerData = new CFPTPlayerControllerConfigData();
        MaxControllerData = new CFPTPlayerControllerConfigData();
        SettingsData = new CFPTPlayerSettingsData();
        CompletedTutorials = new List<string>();
    }

    /// <summary>
    /// Create a deep copy of a the object CFPTPlayerData.
    /// </summary>
    /// <returns>Return a new CFPTPlayerData with the new data</returns>
    public CFPTPlayerData Clone()
    {
        string data = JsonUtility.ToJson(this);
        return JsonUtility.FromJson<CFPTPlayerData>(data);
    }

    /// <summary>
    /// Add a new tutorial to the list of completed tutorials.
    /// </summary>
    /// <param name="id">The id to add.</param>
    public void AddCompletedTutorial(string id)
    {
        if (CompletedTutorials == null)
        {
            CompletedTutorials = new List<string>();
        }
        
        if (!string.IsNullOrEmpty(id) && !CompletedTutorials.Contains(id))
        {
            CompletedTutorials.Add(id);
        }
    }
}
