/*
 * Loads character prefabs from Resources using the path stored in each character's data, and
 * instantiates them. The static pair of methods goes through the data manager by Id, while the
 * instance method starts from a data record that was already fetched. Init is an empty hook for
 * subclasses.
 */
using UnityEngine;

public class CFPTGameCharacterFactory : MonoBehaviour
{
    public virtual void Init(bool forceInit = false)
    {
    }

    public static CFPTGameCharacter CreateGameCharacter(string characterId)
    {
        CFPTGameCharacter result = null;
        CFPTGameCharacter prefab = GetGameCharacterPrefab(characterId);

        if (prefab != null)
        {
            result = Instantiate<CFPTGameCharacter>(prefab);
            // The clone is renamed to the character Id in place of Unity's default clone name.
            result.name = characterId;
        }

        return result;
    }

    public static CFPTGameCharacter GetGameCharacterPrefab(string characterId)
    {
        CFPTGameCharacter prefab = null;

        CFPTCharacterData characterData = Singleton<CFPTDataManagerImpl>.Instance.GetCharacter(characterId);
        if (characterData != null && !string.IsNullOrEmpty(characterData.GameCharacterResourcePath))
        {
            prefab = Resources.Load<CFPTGameCharacter>(characterData.GameCharacterResourcePath);

            if (prefab != null)
            {
                // This writes Id on the loaded prefab asset itself, so any copy made by
                // Instantiate carries the same Id.
                prefab.Id = characterId;
            }
        }

        return prefab;
    }

    public virtual CFPTGameCharacter InstantiateGameCharacter(CFPTCharacterData data)
    {
        CFPTGameCharacter result = null;

        if (data != null && !string.IsNullOrEmpty(data.Id))
        {
            result = GetGameCharacterPrefab(data.Id);

            if (result != null)
            {
                result = Instantiate<CFPTGameCharacter>(result);
            }
        }

        return result;
    }
}
