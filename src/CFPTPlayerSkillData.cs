/*
 * Serializable entry pairing an Id with a Level, defaulting to empty and 0.
 */
using System;

[Serializable]
public class CFPTPlayerSkillData
{
    public string Id;
    public int Level;

    public CFPTPlayerSkillData()
    {
        Id = string.Empty;
        Level = 0;
    }
}
