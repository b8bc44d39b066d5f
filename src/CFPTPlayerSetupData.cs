/*
 * Serializable character, skin, deck and card cover ids, each starting as an empty string rather
 * than null.
 */
using System;
using UnityEngine;

[Serializable]
public class CFPTPlayerSetupData
{
    public string Character;
    public string Skin;
    public string Deck;
    public string CardCoverId;

    public CFPTPlayerSetupData()
    {
        Character = string.Empty;
        Skin = string.Empty;
        Deck = string.Empty;
        CardCoverId = string.Empty;
    }
}
