/*
 * Holds a player controller's tunable stats and turns a few of them into a brace-wrapped,
 * semicolon-separated string and back. Serialize writes Health, Mana, Armor, ManaRegenRate and
 * VirtualTimeMultiplier in that order. DeserializeFrom strips the braces, splits on semicolons
 * and, given at least five tokens, overwrites Health, Armor, ManaRegenRate and
 * VirtualTimeMultiplier on the passed or a new instance, leaving every other field as it was.
 */
using UnityEngine;

/// <summary>
/// CFPTPlayerControllerConfigData class is a serializable class that contains all the configuration data for a player controller.
/// </summary>
[System.Serializable]
public class CFPTPlayerControllerConfigData
{
    #region --- MEMBERS
    public float Health;
    public float Mana;
    public float Armor;
    public float HealthRegenRate;
    public float ManaRegenRate;
    public float ArmorRegenRate;
    public float AttackSpeedMultiplier = 1;
    public float AttackExtraPoints;
    public float DamageAbsortion;
    public float DebuffLifetimeMultiplier = 1;
    public int HandSize;
    public int DrawPileSize;
    public float ManaCostMultiplier = 1;
    public float DiscardManaPenalty;
    public float VirtualTimeMultiplier = 1;
    public float DeployTimePenaltyOnDamage = 0.3f;
    public float TimeMultiplier
    {
        get
        {
            // Clamps to the range 0 to 1, so 1.5 gives 1 and -0.2 gives 0.
            return Mathf.Clamp(VirtualTimeMultiplier, 0.0f, 1.0f);
        }
    }
    #endregion

    #region --- SERIALIZE DESERIALIZE
    public static string Serialize(CFPTPlayerControllerConfigData objectToSerialize)
    {
        string serializedObject = string.Empty;
        // A null argument yields an empty string rather than braces.
        if (objectToSerialize != null)
        {
            serializedObject = "{";
            // "N1" rounds to one decimal and adds group separators in the current culture, so
            // 1234.56 becomes "1,234.6".
            serializedObject += objectToSerialize.Health.ToString("N1") + ";";
            serializedObject += objectToSerialize.Mana.ToString("N1") + ";";
            serializedObject += objectToSerialize.Armor.ToString("N1") + ";";
            serializedObject += objectToSerialize.ManaRegenRate.ToString("N1") + ";";
            serializedObject += objectToSerialize.VirtualTimeMultiplier.ToString("N1");
            serializedObject += "}";
        }

        return serializedObject;
    }

    public static CFPTPlayerControllerConfigData Deserialize(string serializedObject)
    {
        return DeserializeFrom(null, serializedObject);
    }

    public static CFPTPlayerControllerConfigData DeserializeFrom(CFPTPlayerControllerConfigData fromObject, string serializedObject)
    {
        CFPTPlayerControllerConfigData playerControllerConfigData = fromObject;

        // A null or empty string returns fromObject as given, which is null when called through
        // Deserialize.
        if (!string.IsNullOrEmpty(serializedObject))
        {
            if (playerControllerConfigData == null)
            {
                playerControllerConfigData = new CFPTPlayerControllerConfigData();
            }
            serializedObject = serializedObject.Replace("{", string.Empty).Replace("}", string.Empty);
            string[] tokens = serializedObject.Split(';');
            // With fewer than five tokens, no field is set, but any newly created instance is
            // still returned.
            if (tokens != null && tokens.Length >= 5)
            {
                playerControllerConfigData.Health = float.Parse(tokens[0]);
                playerControllerConfigData.Armor = float.Parse(tokens[2]);
                playerControllerConfigData.ManaRegenRate = float.Parse(tokens[3]);
                playerControllerConfigData.VirtualTimeMultiplier = float.Parse(tokens[4]);
            }
        }

        return playerControllerConfigData;
    }
    #endregion
}
