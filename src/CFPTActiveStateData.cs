using UnityEngine;

/// <summary>
/// CFPTActiveStateData is a class for storing the active states of the player.
/// </summary>
[System.Serializable]
public class CFPTActiveStateData
{
    /// <summary>
    /// Identifies the state entry so the same entry can be passed back when the state is removed.
    /// </summary>
    public string Id;
    public CFPTCharacterState CharacterState;
}
