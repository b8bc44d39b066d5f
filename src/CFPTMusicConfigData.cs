/*
 * Serializable set of four music names for background, environment, win and lose, each empty by
 * default.
 */
using System;
using UnityEngine;

[Serializable]
public class CFPTMusicConfigData : DBData
{
    public string Background;

    public string Environment;

    public string Win;

    public string Lose;

    public CFPTMusicConfigData()
    {
        Background = string.Empty;
        Environment = string.Empty;
        Win = string.Empty;
        Lose = string.Empty;
    }
}
