/*
 * Stores two integer limits, one for spells and one for creatures, as a serializable DBData
 * record.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class CFPTArenaSpecialConfigData : DBData
{
    /// <summary>
    /// Both limits default to 0.
    /// </summary>
    public int spellLimit;

    public int creatureLimit;

    public CFPTArenaSpecialConfigData()
    {
        spellLimit = 0;
        creatureLimit = 0;
    }
}
