/*
 * A serializable record that links a character state to a tint color, and a ScriptableObject asset
 * that holds those records. New records default to the Normal state, white color and an empty Id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CFPTCharacterStateData
{
    public string Id;
    /// <summary>
    /// See CFPTCharacterState
    /// </summary>
    public CFPTCharacterState StateId;
    public Color Color;

    public CFPTCharacterStateData()
    {
        Id = string.Empty;
        StateId = CFPTCharacterState.Normal;
        Color = Color.white;
    }
}

[CreateAssetMenuAttribute(fileName = "CFPTCharacterStatesDB", menuName = "CFPTAssets/CharacterStatesDB", order = 1)]
public class CFPTCharacterStatesDB : ScriptableObject
{
    public List<CFPTCharacterStateData> CharacterStates;

    public CFPTCharacterStateData GetCharacterStateData(CFPTCharacterState stateId)
    {
        CFPTCharacterStateData stateData = null;
        if (CharacterStates != null && CharacterStates.Count > 0)
        {
            foreach (CFPTCharacterStateData item in CharacterStates)
            {
                // Returns the first non-null record with the requested StateId. Returns null when
                // none matches or the list is null or empty.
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
