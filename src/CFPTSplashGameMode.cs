using System.Collections;
using UnityEngine;

/// <summary>
/// The splash scene. It loads config, analytics and Facebook, and then either shows the block
/// dialog or moves on to the intro or the main menu.
/// </summary>
public class CFPTSplashGameMode : GameMode {
    #region fields
    public CFPTBlockGameController BlockGameController;
    #endregion

    #region override methods
    protected override void BindEvents() {
        base.BindEvents();
        CFPTConfigManagerImpl.OnConfigDataLoaded += CFPTConfigManagerImpl_OnConfigDataLoaded;
    }

    protected override void UnBindEvents() {
        CFPTConfigManagerImpl.OnConfigDataLoaded -= CFPTConfigManagerImpl_OnConfigDataLoaded;
        base.UnBindEvents();
    }

    protected override void OnEnable() {
        base.OnEnable();
        // Init runs on every enable, so the session-start tracking also fires on every enable.
        Init(true);

        Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackSessionStart();

    }

    protected override void LoadControllers() {
        if (BlockGameController == null) {
            BlockGameController = FindObjectOfType<CFPTBlockGameController>();
        }
    }

    protected override void InitControllers() {
        if (BlockGameController != null) {
            BlockGameController.Init(true);
        }

        // This is a fallback: if config never arrives, the game continues after 20 seconds anyway.
        // When config loads, StopAllCoroutines cancels it.
        StartCoroutine(ContinueCoroutine());

        Singleton<CFPTConfigManagerImpl>.Instance.Init(true);

        Singleton<CFPTAnalyticsManagerImpl>.Instance.Init(true);

        InitFB();
    }
    #endregion
    #region methods 

    protected void CheckContinue(CFPTConfigData configData) {
        //check if app is block, or if we have to show a recommending message to update the app
        if (BlockGameController != null && BlockGameController.MustShowBlockDialog(configData)) {
            BlockGameController.ShowBlockDialog();
        } else {
            Continue();
        }
    }

    /// <summary>
    /// When the IsFirstTime preference equals 1 the intro opens; otherwise the beginner arena is
    /// selected and the main menu opens.
    /// </summary>
    public static void Continue() {

        if (PlayerPrefs.GetInt("IsFirstTime", 0) == 1)
        {
            Singleton<CFPTLoadingManager>.Instance.SwitchScene((int)CFPTSceneEnum.IntroScene, true);
        }
        else
        {
            PlayerPrefs.SetString("selectedArenaId", "beginer");
            Singleton<CFPTLoadingManager>.Instance.SwitchScene((int)CFPTSceneEnum.MainMenu, true);
        }
    }
    #endregion

    #region coroutine
    protected System.Collections.IEnumerator ContinueCoroutine() {
        yield return new WaitForSeconds(20);
        Continue();
    }
    #endregion

    #region facebook
    /// <summary>
    /// Inits the facebook.
    /// </summary>
    protected void InitFB()
    {

        if (!Facebook.Unity.FB.IsInitialized)
        {
            //// Initialize the facebook SDK
            Facebook.Unity.FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            //// Already initialized, signal the app that we are good to go
            Facebook.Unity.FB.ActivateApp();
        }
    }

    /// <summary>
    /// Inits the callback.
    /// </summary>
    private void InitCallback()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
            //// Signal an app activation App Event
            Facebook.Unity.FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    /// <summary>
    /// Raises the hide unity event.
    /// </summary>
    /// <param name="isGameShown">If set to <c>true</c> is game shown.</param>
    private void OnHideUnity(bool isGameShown)
    {
        // Freezes game time while Facebook UI covers the game and restores normal speed when it
        // returns.
        if (!isGameShown)
        {
            //// Pause the game - we will need to hide or not
            Time.timeScale = 0;
        }
        else
        {
            //// Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
    #endregion

    #region events 
    protected void CFPTConfigManagerImpl_OnConfigDataLoaded(CFPTConfigData configData) {
        // Cancels the 20-second fallback so Continue does not run a second time.
        StopAllCoroutines();
        CheckContinue(configData);
    }
    #endregion

}
