/*
 * Serializable row of per-level values; the constructor zeroes every field.
 */
using System;
using UnityEngine;

[Serializable]
public class CFPTPlayerLevelData
{
    public int LevelNumber;
    public float ExperienceToNextLevel;
    public float BaseHealth;

    public CFPTPlayerLevelData()
    {
        LevelNumber = 0;
        ExperienceToNextLevel = 0;
        BaseHealth = 0;
    }
}
