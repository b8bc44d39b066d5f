using System;
using UnityEngine;

[Serializable]
public class WELREVIKMusicConfigData : DBData
{
    /// <summary>
    /// Audio entries for the arena, all empty by default.
    /// </summary>
    public string Background;

    public string Environment;

    public string Win;

    public string Lose;

    public WELREVIKMusicConfigData()
    {
        Background = string.Empty;
        Environment = string.Empty;
        Win = string.Empty;
        Lose = string.Empty;
    }
}
