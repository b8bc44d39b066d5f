/*
 * Keeps a dictionary of character records keyed by Id, built from the data manager's list, and
 * creates scene characters through a factory found in the scene. Init runs the load steps once, or
 * again when forced. Forcing clears the dictionary so that it is rebuilt. Ownership queries read
 * the player's inventory through the player manager singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFPTCharacterManagerImpl : MonoBehaviour
{
    public bool IsInitialized { get; protected set; }
    public Dictionary<string, CFPTCharacterData> Characters { get; protected set; }

    public CFPTGameCharacterFactory CharacterFactory;

    public virtual void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            IsInitialized = true;

            // Clearing the dictionary here is what makes a forced init reload. Otherwise
            // LoadCharactersData keeps the existing dictionary.
            if (forceInit)
            {
                Characters = null;
            }
            LoadCharactersData();
            LoadGameCharacterFactory();
        }
    }

    protected virtual void LoadCharactersData()
    {
        if (Characters == null)
        {
            List<CFPTCharacterData> charactersData = Singleton<CFPTDataManagerImpl>.Instance.GetCharacters();
            if (charactersData != null && charactersData.Count > 0)
            {
                Characters = new Dictionary<string, CFPTCharacterData>();
                foreach (CFPTCharacterData charactersItem in charactersData)
                {
                    // Dictionary.Add throws on a repeated Id or a null Id, so the data list must
                    // hold unique, non-null Ids.
                    Characters.Add(charactersItem.Id, charactersItem);
                }
            }
        }

        // When no data arrives, the dictionary ends up empty rather than null, so later lookups
        // only need ContainsKey.
        if (Characters == null)
        {
            Characters = new Dictionary<string, CFPTCharacterData>();
        }
    }

    protected virtual void LoadGameCharacterFactory()
    {
        if (CharacterFactory == null)
        {
            // Falls back to the first factory object found in the scene when none was assigned in
            // the inspector.
            CharacterFactory = FindObjectOfType<CFPTGameCharacterFactory>();
        }

        if (CharacterFactory != null)
        {
            CharacterFactory.Init();
        }
    }

    public virtual CFPTCharacterData GetCharacterData(string characterId)
    {
        CFPTCharacterData data = null;
        if (!string.IsNullOrEmpty(characterId) && Characters != null && Characters.ContainsKey(characterId))
        {
            data = Characters[characterId];
        }
        return data;
    }

    public virtual CFPTGameCharacter CreateGameCharacter(string characterId)
    {
        CFPTGameCharacter result = null;
        CFPTCharacterData data = GetCharacterData(characterId);

        // The factory is still called when data is null, and InstantiateGameCharacter then returns
        // null for it.
        if (CharacterFactory != null)
        {
            result = CharacterFactory.InstantiateGameCharacter(data);
        }

        return result;
    }

    public virtual List<string> GetOwnedCharacters()
    {
        return Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.OwnedCharacters != null ? Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.OwnedCharacters : new List<string>();
    }

    public virtual List<string> GetNotOwnedCharacters()
    {
        List<string> notOwn = new List<string>();
        List<CFPTCharacterData> allCharacters = Singleton<CFPTDataManagerImpl>.Instance.GetCharacters();
        List<string> ownedCharacters = GetOwnedCharacters();

        // Returns every catalogue Id that is not in the owned list. For a catalogue of A, B and C
        // with B owned, the result is A and C.
        if (ownedCharacters != null && allCharacters != null && allCharacters.Count > 0)
        {
            foreach (CFPTCharacterData item in allCharacters)
            {
                if (item != null && !ownedCharacters.Contains(item.Id))
                {
                    notOwn.Add(item.Id);
                }
            }
        }

        return notOwn;
    }
}
