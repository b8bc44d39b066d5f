/*
 * Serializable scenario entry with a thumbnail name and a list of modifiers, which starts empty
 * rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CFPTScenarioData : DBData
{
    public string Thumbnail;

    public List<CFPTModifierData> Modifiers;

    public CFPTScenarioData()
    {
        Thumbnail = string.Empty;
        Modifiers = new List<CFPTModifierData>();
    }
}
