/*
 * Serializable Music and Fx flags, both true when constructed.
 */
using System;

[Serializable]
public class CFPTPlayerSettingsData
{
    public bool Music;
    public bool Fx;

    public CFPTPlayerSettingsData()
    {
        Music = true;
        Fx = true;
    }
}
