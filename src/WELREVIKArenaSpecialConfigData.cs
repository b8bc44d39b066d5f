using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class WELREVIKArenaSpecialConfigData : DBData
{
    /// <summary>
    /// Both limits default to 0.
    /// </summary>
    public int spellLimit;

    public int creatureLimit;

    public WELREVIKArenaSpecialConfigData()
    {
        spellLimit = 0;
        creatureLimit = 0;
    }
}
