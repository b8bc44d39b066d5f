/*
 * Lets the player switch music and sound effects on or off, keeping both switches in line with the
 * stored player settings. Each time the pop-up is shown it re-runs Init, which reads both flags
 * from the player manager into the toggles. When a toggle handler runs, it writes the flag back,
 * passes it to the sound manager and saves the player data.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUISettingsPopUpController : UIPopUpController
{
    public Toggle MusicToggle;
    public Toggle FxToggle;

    protected override void ShowActions()
    {
        base.ShowActions();

        Init();
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        if (MusicToggle != null)
        {
            MusicToggle.isOn = LoadMusicState();
        }

        if (FxToggle != null)
        {
            FxToggle.isOn = LoadFxState();
        }
    }

    public void ToggleMusic()
    {
        if (MusicToggle != null)
        {
            SaveMusicSetting(MusicToggle.isOn);
        }
    }

    public void ToggleFx()
    {
        if (FxToggle != null)
        {
            SaveFxSetting(FxToggle.isOn);
        }
    }

    #region Settings

    /// <summary>
    /// Returns false when the player manager has no settings data, so the toggle shows off;
    /// LoadFxState works the same way for the effects flag.
    /// </summary>
    protected bool LoadMusicState()
    {
        bool isActive = false;

        CFPTPlayerSettingsData settingsData = Singleton<CFPTPlayerManagerImpl>.Instance.GetSettingsData();

        if (settingsData != null)
        {
            isActive = settingsData.Music;
        }

        return isActive;
    }

    protected bool LoadFxState()
    {
        bool isActive = false;

        CFPTPlayerSettingsData settingsData = Singleton<CFPTPlayerManagerImpl>.Instance.GetSettingsData();

        if (settingsData != null)
        {
            isActive = settingsData.Fx;
        }

        return isActive;
    }

    /// <summary>
    /// The flag is set before SavePlayerData so the save includes it; without settings data the
    /// sound manager is still called and a save still runs.
    /// </summary>
    protected void SaveMusicSetting(bool enabled)
    {
        CFPTPlayerSettingsData settingsData = Singleton<CFPTPlayerManagerImpl>.Instance.GetSettingsData();

        if (settingsData != null)
        {
            settingsData.Music = enabled;
        }

        Singleton<CFPTSoundManagerImpl>.Instance.MuteMusic(enabled);

        Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();
    }

    protected void SaveFxSetting(bool enabled)
    {
        CFPTPlayerSettingsData settingsData = Singleton<CFPTPlayerManagerImpl>.Instance.GetSettingsData();

        if (settingsData != null)
        {
            settingsData.Fx = enabled;
        }

        Singleton<CFPTSoundManagerImpl>.Instance.MuteFx(enabled);

        Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();
    }
    #endregion
}
