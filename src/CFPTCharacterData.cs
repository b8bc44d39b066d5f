/*
 * Serializable records for characters and their bonuses, plus a ScriptableObject asset that holds
 * the character list and finds an entry by Id. The constructors set every string to an empty
 * string and every list to a new empty list, so fresh records never carry null fields. Both
 * lookups are linear scans that return the first match, or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CFPTBonusData
{
    /// <summary>
    /// See CFPTGameModeBonus enum
    /// </summary>
    public int BonusType;
    public float BonusAmount;

    public CFPTBonusData()
    {
        BonusType = 0;
        BonusAmount = 0;
    }
}

[Serializable]
public class CFPTCharacterData
{
    public string Id;
    public string Name;
    public string Biography;
    public string GameCharacterResourcePath;
    public string CharacterAvatarResourcesPath;

    public List<CFPTBonusData> Bonuses;
    public List<string> Skins;
    public List<CFPTCharacterStateData> States;

    public CFPTCharacterData()
    {
        Id = string.Empty;
        Name = string.Empty;
        Biography = string.Empty;
        GameCharacterResourcePath = string.Empty;
        CharacterAvatarResourcesPath = string.Empty;
        Bonuses = new List<CFPTBonusData>();
        Skins = new List<string>();
        States = new List<CFPTCharacterStateData>(); 
    }

    /// <summary>
    /// Returns the first non-null state whose StateId matches. Returns null when the list is null,
    /// empty or lacks that state. Duplicates after the first match are never reached.
    /// </summary>
    public CFPTCharacterStateData GetState(CFPTCharacterState stateId)
    {
        CFPTCharacterStateData stateData = null;
        if (States != null && States.Count > 0)
        {
            foreach (CFPTCharacterStateData item in States)
            {
                if (item != null && item.StateId == stateId)
                {
                    stateData = item;
                    break;
                }
            }
        }
        return stateData;
    }
}

[CreateAssetMenu(fileName = "CFPTCharactersDB", menuName = "CFPTAssets/CharactersDB", order = 1)]
public class CFPTCharactersDB : ScriptableObject
{
    public List<CFPTCharacterData> Characters;

    public CFPTCharacterData GetCharacterData(string characterId)
    {
        CFPTCharacterData characterData = null;
        if (!string.IsNullOrEmpty(characterId) && Characters != null && Characters.Count > 0)
        {
            foreach (CFPTCharacterData item in Characters)
            {
                // Uses string.Equals, so the match is ordinal and case-sensitive. Entries with
                // empty Ids are skipped, and a null or empty request returns null without
                // scanning.
                if (item != null && !string.IsNullOrEmpty(item.Id) && item.Id.Equals(characterId))
                {
                    characterData = item;
                    break;
                }
            }
        }
        return characterData;
    }
}
