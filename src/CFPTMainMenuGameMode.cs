/*
 * Boots the main menu. On Awake it initializes and starts itself through the GameMode hooks it
 * overrides. LoadControllers fills any manager or UI reference left empty in the inspector,
 * InitControllers initializes them in a fixed order along with the sound and tutorial managers,
 * and StartActions plays menu music, starts the next tutorial and checks the player's arenas.
 * Sound-bank and tutorial events retry the music and chain tutorials.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CFPTMainMenuGameMode : GameMode
{
    #region fields
    /// <summary>
    /// References may be assigned in the inspector; any left null are searched for in
    /// LoadControllers.
    /// </summary>
    [Header("Managers")]
    public CFPTPlayerManagerImpl PlayerManager;
    public CFPTDataManagerImpl DataManager;
    public CFPTCardManagerImpl CardManager;
    public CFPTRewardManagerImpl RewardManager;
    public CFPTChestManagerImpl ChestManager;
    public CFPTArenaManagerImpl ArenaManager;
    public CFPTCharacterManagerImpl CharacterManager;
    public CFPTStoreManagerImpl StoreManager;

    [Header("UI")]
    public CFPTUIMainMenuController UIMainMenuController;
    #endregion

    #region methods 
    protected void Awake()
    {
        // Init(true) forces initialization even if it ran before, then the mode starts
        // immediately.
        Init(true);
        StartGameMode(); 
    }
    #endregion
    #region override methods
    protected override void BindEvents()
    {
        base.BindEvents();

        // Each subscription is removed in UnBindEvents so static events do not keep calling a
        // destroyed mode.
        CFPTSoundManagerImpl.OnBankLoadSuccess += CFPTSoundManagerImpl_OnBankLoadSuccess;
        CFPTSoundManagerImpl.OnBankLoadFail += CFPTSoundManagerImpl_OnBankLoadFail;
        CFPTGameTutorial.OnFinished += CFPTGameTutorial_Onfinished;
    }

    protected override void UnBindEvents()
    {
        CFPTSoundManagerImpl.OnBankLoadSuccess -= CFPTSoundManagerImpl_OnBankLoadSuccess;
        CFPTSoundManagerImpl.OnBankLoadFail -= CFPTSoundManagerImpl_OnBankLoadFail;
        CFPTGameTutorial.OnFinished -= CFPTGameTutorial_Onfinished;

        base.UnBindEvents();
    }

    /// <summary>
    /// FindObjectOfType returns an active loaded object of the type or null, so a missing manager
    /// stays null and its init is skipped.
    /// </summary>
    protected override void LoadControllers()
    {
        if (DataManager == null)
        {
            DataManager = GameObject.FindObjectOfType<CFPTDataManagerImpl>();
        }

        if (CardManager == null)
        {
            CardManager = GameObject.FindObjectOfType<CFPTCardManagerImpl>();
        }

        if (ChestManager == null)
        {
            ChestManager = GameObject.FindObjectOfType<CFPTChestManagerImpl>();
        }

        if (RewardManager == null)
        {
            RewardManager = GameObject.FindObjectOfType<CFPTRewardManagerImpl>();
        }

        if (ArenaManager == null)
        {
            ArenaManager = GameObject.FindObjectOfType<CFPTArenaManagerImpl>();
        }

        if(CharacterManager == null)
        {
            CharacterManager = GameObject.FindObjectOfType<CFPTCharacterManagerImpl>();
        }

        if (StoreManager == null)
        {
            StoreManager = GameObject.FindObjectOfType<CFPTStoreManagerImpl>();
        }

        if (PlayerManager == null)
        {
            PlayerManager = GameObject.FindObjectOfType<CFPTPlayerManagerImpl>();
        }

        if (UIMainMenuController == null)
        {
            UIMainMenuController = GameObject.FindObjectOfType<CFPTUIMainMenuController>();
        }
    }

    /// <summary>
    /// Store, chest and UI controllers are initialized with true, the others with false; the calls
    /// run in the order written, ending with sound and tutorial.
    /// </summary>
    protected override void InitControllers()
    {
        if (DataManager != null)
        {
            DataManager.Init(false);
        }

        if (CardManager != null)
        {
            CardManager.Init(false);
        }

        if (RewardManager != null)
        {
            RewardManager.Init(false);
        }

        if (ArenaManager != null)
        {
            ArenaManager.Init(false);
        }

        if(CharacterManager != null)
        {
            CharacterManager.Init(false);
        }

        if (StoreManager != null)
        {
            StoreManager.Init(true);
        }

        if(PlayerManager != null)
        {
            PlayerManager.Init(false);
        }

        if(ChestManager != null)
        {
            ChestManager.Init(true);
        }

        if(UIMainMenuController != null)
        {
            UIMainMenuController.Init(true);
        }

        InitSoundManager();

        Singleton<CFPTTutorialManagerImpl>.Instance.Init(false);
    }

    protected override void StartActions()
    {
        base.StartActions();
        // Music plays here only if the sound bank is already loaded; otherwise the bank-load
        // events retry it.
        PlayMenuMusic();
        Singleton<CFPTTutorialManagerImpl>.Instance.StartNextTutorial();
        Singleton<CFPTPlayerManagerImpl>.Instance.CheckPlayerArenas();
    }
    #endregion

    #region methods 
    protected void InitSoundManager()
    {
        Singleton<CFPTSoundManagerImpl>.Instance.Init(false);
    }

    protected void PlayMenuMusic()
    {
        if (Singleton<CFPTSoundManagerImpl>.Instance.IsBankLoaded)
        {
            Singleton<CFPTSoundManagerImpl>.Instance.PlayMenuMusic();
        }
    }

    protected System.Collections.IEnumerator PlayMenuMusicCoroutine()
    {
        // Waits two seconds before one more attempt, which still does nothing if the bank is not
        // loaded by then.
        yield return new WaitForSeconds(2f);
        PlayMenuMusic();
        yield return null;
    }


    #endregion

    #region events 
    protected void CFPTSoundManagerImpl_OnBankLoadSuccess()
    {
        // Ignores bank events that arrive before this mode has initialized.
        if (IsInitialized)
        {
            PlayMenuMusic();
        }
    }
    protected void CFPTSoundManagerImpl_OnBankLoadFail()
    {
        if (IsInitialized)
        {
            StartCoroutine(PlayMenuMusicCoroutine());
        }
    }
    protected void CFPTGameTutorial_Onfinished(CFPTGameTutorial gameTutorial)
    {
        // Each finished tutorial starts the next one, chaining them one after another.
        Singleton<CFPTTutorialManagerImpl>.Instance.StartNextTutorial();
    }

    #endregion

}
