/*
 * Serializable database record for a modifier, defaulting to None type and category, zero amount
 * and an empty thumbnail.
 */
using UnityEngine;

[System.Serializable]
public class CFPTModifierData : DBData
{
   public CFPTModifierType Type;
   public CFPTModifierCategory Category;
   public float Amount;
   public string Thumbnail;

    public CFPTModifierData()
    {
        Type = CFPTModifierType.None;
       Category = CFPTModifierCategory.None;
       Amount = 0;
       Thumbnail = string.Empty;
    }
}
