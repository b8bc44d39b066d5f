/*
 * Holds the configurable settings and converts them to and from JSON with Unity's JsonUtility.
 * WaitForOtherPlayersTime defaults to 10 both in its field initializer and in the constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class CFPTConfigData
{
    public string Version;
    public bool ShowBlockDialog;
    public string BlockDialogMessage;
    public string BlockDialogUrl;
    public int WaitForOtherPlayersTime = 10;
    public bool DisableAI;
    public bool DisableMultiplayer;

    public CFPTConfigData()
    {
        Version = string.Empty;
        ShowBlockDialog = false;
        BlockDialogMessage = string.Empty;
        BlockDialogUrl = string.Empty;
        WaitForOtherPlayersTime = 10;
        DisableAI = false;
        DisableMultiplayer = false;
    }

    public static string Serialize(CFPTConfigData data)
    {
        string serializedData = string.Empty;

        if (data != null)
        {
            serializedData = JsonUtility.ToJson(data);
        }

        return serializedData;
    }

    public static CFPTConfigData Deserialize(string serializedData)
    {
        CFPTConfigData configData = null;

        if (!string.IsNullOrEmpty(serializedData))
        {
            configData = JsonUtility.FromJson<CFPTConfigData>(serializedData);
        }

        // Deserialize never returns null: empty input or a null parse result yields a default
        // instance. Serialize likewise returns an empty string for null data.
        if (configData == null)
        {
            configData = new CFPTConfigData();
        }

        return configData;
    }
}
