/*
 * Serializable skill definitions. Each skill has a type, a thumbnail and a list of levels, and
 * each level has a number, a thumbnail and a list of modifiers, all starting empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region

#endregion

[Serializable]
public class CFPTSkillsData : DBData
{
    public SkillType Type;
    public string Thumbnail;
    public List<SkillLevelData> Levels;

    // Use this for initialization
    public CFPTSkillsData()
    {
        Type = SkillType.None;
        Thumbnail = string.Empty;
        Levels = new List<SkillLevelData>();
    }
}

[Serializable]
public class SkillLevelData
{
    public int Level;
    public string Thumbnail;
    public List<CFPTModifierData> Modifiers;

    public SkillLevelData()
    {
        Level = 0;
        Thumbnail = string.Empty;
        Modifiers = new List<CFPTModifierData>();
    }
}
