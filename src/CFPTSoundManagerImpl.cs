using System;
using UnityEngine;

#region

#endregion

/// <summary>
/// Loads the sound bank asynchronously and posts named sound events to the sound engine.
/// </summary>
public class CFPTSoundManagerImpl : Manager
{
    public static event Action OnBankLoadSuccess;
    public static event Action OnBankLoadFail;

    public bool IsBankLoaded { get; protected set; }

    protected override void InitActions(bool forceInit)
    {
        base.InitActions(forceInit);

        // Cleared before the async load so callers see false until the callback reports success.
        IsBankLoaded = false;

        AkBankManager.LoadBankAsync("SoundBank",
            (in_bankID, in_InMemoryBankPtr, in_eLoadResult, in_memPoolId, in_Cookie) =>
            {
                if (in_eLoadResult == AKRESULT.AK_Success)
                {
                    Debug.Log("[" + GetType().Name + "] Loaded bank: " + in_bankID);
                    IsBankLoaded = true;
                    // Listeners are told of success before the audio initialize event and the
                    // saved mute settings are applied.
                    NotifyBankLoadSuccess();
                    AudioInitialize();

                    CFPTPlayerSettingsData settingsData = Singleton<CFPTPlayerManagerImpl>.Instance.GetSettingsData();
                    if (settingsData != null)
                    {
                        // The settings flags pick between event names, with true choosing the
                        // MuteOff event.
                        MuteMusic(settingsData.Music);
                        MuteFx(settingsData.Fx);
                    }
                }
                else
                {
                    Debug.LogError("[" + GetType().Name + "] Error loading bank: " + in_bankID + " -- " +
                                   in_eLoadResult);
                    IsBankLoaded = false;
                    NotifyBankLoadFail();
                }
            }
        );
    }

    protected void OnDestroy()
    {
        AkBankManager.DoUnloadBanks();
    }


    /// <summary>
    /// Initializes on demand with force. Events default to this manager's object when no target is
    /// given.
    /// </summary>
    public void TriggerSoundEvent(String eventName, GameObject gameObject = null)
    {
        if (!IsInitialized)
        {
            Init(true);
        }

        if (gameObject == null)
        {
            gameObject = this.gameObject;
        }

        AkSoundEngine.PostEvent(eventName, gameObject);
    }

    //  Audio INITIALIZATION
    public void AudioInitialize()
    {
        if (!IsInitialized)
        {
            Init(true);
        }
        TriggerSoundEvent("AudioInitialize", gameObject);
    }

    //  M E N U   M U S I C
    public void PlayMenuMusic()
    {
        if (!IsInitialized)
        {
            Init(true);
        }
        TriggerSoundEvent("PlayMusicMenu", gameObject);
    }

    //  B A T T L E   M U S I C
    public void PlayBattleMusic()
    {
        if (!IsInitialized)
        {
            Init(true);
        }
        TriggerSoundEvent("PlayMusicBattle", gameObject);
    }

    //  W I N   M U S I C
    public void PlayWinMusic()
    {
        if (!IsInitialized)
        {
            Init(true);
        }
        TriggerSoundEvent("PlayMusicWin", gameObject);
    }

    //  L O S E   M U S I C
    public void PlayLoseMusic()
    {
        if (!IsInitialized)
        {
            Init(true);
        }
        TriggerSoundEvent("PlayMusicLose", gameObject);
    }

    //  E X T R A T I M E   M U S I C
    public void PlayExtratimeMusic()
    {
        if (!IsInitialized)
        {
            Init(true);
        }
        TriggerSoundEvent("PlayMusicExtratime", gameObject);
    }


    //  C L I C K   S O U N D
    public void PlayClickSound()
    {
        // The interface sounds skip the init check because TriggerSoundEvent already does it.
        TriggerSoundEvent("UiClickBasic", gameObject);
    }

    //  C L O S E   S O U N D
    public void PlayCloseSound()
    {
        TriggerSoundEvent("UiClickClose", gameObject);
    }

    //  C O N T I N U E   S O U N D
    public void PlayContinueSound()
    {
        TriggerSoundEvent("UiClickContinue", gameObject);
    }

    //  B A T T L E   S O U N D
    public void PlayBattleSound()
    {
        TriggerSoundEvent("UiClickBattle", gameObject);
    }

    protected void NotifyBankLoadSuccess()
    {
        if (OnBankLoadSuccess != null)
        {
            OnBankLoadSuccess();
        }
    }

    protected void NotifyBankLoadFail()
    {
        if (OnBankLoadFail != null)
        {
            OnBankLoadFail();
        }
    }

    public void MuteMusic(bool musicOn)
    {
        Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent(musicOn ? "SettingMusicMuteOff" : "SettingMusicMuteOn", gameObject);
    }

    public void MuteFx(bool fxOn)
    {
        Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent(fxOn ? "SettingFxMuteOff" : "SettingFxMuteOn", gameObject);
    }
}
