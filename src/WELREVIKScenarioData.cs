using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WELREVIKScenarioData : DBData
{
    public string Thumbnail;

    /// <summary>
    /// Starts as an empty list, so it is never null after construction.
    /// </summary>
    public List<WELREVIKModifierData> Modifiers;

    public WELREVIKScenarioData()
    {
        Thumbnail = string.Empty;
        Modifiers = new List<WELREVIKModifierData>();
    }
}
