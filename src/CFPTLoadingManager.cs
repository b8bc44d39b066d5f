/*
 * Switches scenes through a state machine driven by a coroutine that runs one step every 0.3
 * seconds. The steps are Reset, Preload (shows a cached loading screen and starts the async load),
 * Load, Unload (frees unused assets), Postload, Ready and Run. SwitchScene starts the coroutine,
 * each state's handler sets the next state, and Run ends the loop. The manager survives scene
 * loads, and the loading screens it instantiates in Awake are its children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System.Runtime;
using System.Runtime.CompilerServices;

using UnityEngine.SceneManagement;

public class CFPTLoadingManager : Singleton<CFPTLoadingManager>
{
    /// <summary>
    /// Count is not a state; it sizes the delegate table that maps each state to its handler.
    /// </summary>
    public enum SceneState
    {
        Reset,
        Preload,
        Load,
        Unload,
        Postload,
        Ready,
        Run,
        Count
    }

    #region public const methods

    public const string PREF_INTRO_ALREADY_SHOWED = "pref_introAlreadyShowed";
    #endregion

    #region protected const methods
    /// <summary>
    /// Each LOADING_SCREENS name is appended to this path, so "Default" loads
    /// "CardFighter/UI/CFPTUILoadingDefault".
    /// </summary>
    protected const string LOADING_PREFAB_RESOURCES_PATH = "CardFighter/UI/CFPTUILoading";
    #endregion

    #region const fields
    protected string[] LOADING_SCREENS = new string[] { "Default" };
    #endregion

    #region public fields
    /// <summary>
    /// The value used to index updateDelegates on each coroutine tick.
    /// </summary>
    public SceneState sceneState;
    public bool isEnabled;
    #endregion

    #region static fields
    public static event System.Action<int, int> OnLoadingScreenFinished;
    public static event System.Action<int> OnSceneLoaded;
    #endregion

    #region properties
    public int PreviousScene
    {
        get { return previousScene; }
    }
    #endregion

    #region private fields
    /// <summary>
    /// -1 means no scene has been recorded yet.
    /// </summary>
    private int currentScene = -1;
    private int previousScene = -1;
    private int nextScene;
    private AsyncOperation resourceUnloadTask;
    private AsyncOperation sceneLoadTask;
    private UpdateDelegate[] updateDelegates;
    private GameObject loadingScreenPrefab;
    private CFPTUILoadingPopUpController currentLoadingScreen;
    private CFPTUILoadingPopUpController[] cacheLoadingScreen;
    private Coroutine updateCoroutine;
    #endregion

    #region protected delegates 
    private delegate void UpdateDelegate();
    #endregion

    #region protected methods
    protected override void Awake()
    {
        // Keeps this manager and its child loading screens alive across the scene loads it
        // triggers.
        DontDestroyOnLoad(this.gameObject);
        
        updateDelegates = new UpdateDelegate[(int)SceneState.Count];
        updateDelegates[(int)SceneState.Reset] = new UpdateDelegate(UpdateSceneReset);
        updateDelegates[(int)SceneState.Preload] = new UpdateDelegate(UpdateScenePreload);
        updateDelegates[(int)SceneState.Load] = new UpdateDelegate(UpdateSceneLoad);
        updateDelegates[(int)SceneState.Unload] = new UpdateDelegate(UpdateSceneUnload);
        updateDelegates[(int)SceneState.Postload] = new UpdateDelegate(UpdateScenePostload);
        updateDelegates[(int)SceneState.Ready] = new UpdateDelegate(UpdateSceneReady);
        updateDelegates[(int)SceneState.Run] = new UpdateDelegate(UpdateSceneRun);

        // Startup begins in Ready with current and next equal to the active scene; no coroutine
        // runs until SwitchScene.
        nextScene = SceneManager.GetActiveScene().buildIndex;
        currentScene = nextScene;
        sceneState = SceneState.Ready;
        CacheScreens();
    }

    public override void OnDestroy()
    {
        isEnabled = false;

        if (updateDelegates != null)
        {
            for (int i = 0; i < (int)SceneState.Count; ++i)
            {
                updateDelegates[i] = null;
            }
            updateDelegates = null;
        }

        base.OnDestroy();
    }
    #endregion

    #region coroutine
    protected System.Collections.IEnumerator UpdateCoroutine()
    {
        // The loop checks isEnabled only after each 0.3-second wait, so a full switch spans
        // several ticks.
        while (isEnabled)
        {
            if (updateDelegates[(int)sceneState] != null)
            {
                updateDelegates[(int)sceneState].Invoke();
            }

            yield return new WaitForSeconds(0.3f);
        }
        yield return null;
    }
    #endregion

    #region public methods

    /// <summary>
    /// It will reload the current scene using the force method
    /// </summary>
    public void ReloadScene()
    {
        // it means it hasn´t loaded any scene
        if(currentScene < 0)
        {
            currentScene = SceneManager.GetActiveScene().buildIndex;
        }

        // forceLoad true makes SwitchScene proceed even though the index equals currentScene.
        SwitchScene(currentScene, true);
    }

    /// <summary>
    /// It will switch the scene from one to another
    /// </summary>
    public void SwitchScene(int nextScene, bool forceLoad = false)
    {
        // A request for the scene already shown is ignored unless forced.
        if (currentScene != nextScene || forceLoad)
        {
            sceneState = SceneState.Reset;
            isEnabled = true;
            // A switch still running is stopped, so one coroutine drives the state machine.
            if (updateCoroutine != null)
            {
                StopCoroutine(updateCoroutine);
            }
            updateCoroutine = StartCoroutine(UpdateCoroutine());

            this.nextScene = nextScene;
            // currentScene is not updated until Postload, so previousScene receives the scene
            // being left.
            previousScene = currentScene;
        }
    }

    public CFPTSceneEnum GetCurrentScene()
    {
        // The build index is cast directly, so the enum values must match the build order.
        return (CFPTSceneEnum)currentScene;
    }
    #endregion

    #region update methods
    private void UpdateSceneReset()
    {
        currentLoadingScreen = null;
        // Collects garbage before the next scene loads.
        System.GC.Collect();
        sceneState = SceneState.Preload;
    }
    private void UpdateScenePreload()
    {
        if (currentLoadingScreen == null)
        {
            // Random.Range with ints excludes the upper bound; with the single "Default" screen it
            // always picks index 0.
            currentLoadingScreen = cacheLoadingScreen[UnityEngine.Random.Range(0, cacheLoadingScreen.Length)];

            if (currentLoadingScreen != null)
            {
                currentLoadingScreen.StartLoading();

                if (currentLoadingScreen.animator != null)
                {
                }
                else
                {
                    sceneLoadTask = SceneManager.LoadSceneAsync(nextScene);
                    sceneState = SceneState.Load;
                }
            }
            else
            {
                sceneLoadTask = SceneManager.LoadSceneAsync(nextScene);
                sceneState = SceneState.Load;
            }
        }
    }
    private void UpdateSceneLoad()
    {
        // Polled once per tick, so completion is noticed up to 0.3 seconds late.
        if (sceneLoadTask.isDone)
        {
            Debug.Log("loading DONE");
            sceneState = SceneState.Unload;
        }
        else
        {
            if (currentLoadingScreen != null)
            {
                // Feeds the async operation's progress value to the loading screen.
                currentLoadingScreen.UpdateLoadingState(sceneLoadTask.progress);
            }
            Debug.Log("loading....");
        }
    }
    private void UpdateSceneUnload()
    {
        if (resourceUnloadTask == null)
        {
            // The first tick starts the asset unload, and later ticks wait for it before moving
            // on.
            resourceUnloadTask = Resources.UnloadUnusedAssets();
        }
        else if (resourceUnloadTask.isDone)
        {
            resourceUnloadTask = null;
            sceneState = SceneState.Postload;
        }
    }

    public void RaiseOnSceneLoaded()
    {
        if (OnSceneLoaded != null)
        {
            OnSceneLoaded(currentScene);
        }
    }

    private void UpdateScenePostload()
    {
        sceneState = SceneState.Ready;
        // currentScene is updated before the event fires, so listeners receive the new scene's
        // index.
        currentScene = nextScene;

        RaiseOnSceneLoaded();
    }

    private void UpdateSceneReady()
    {
        if (currentLoadingScreen != null)
        {
            currentLoadingScreen.Stop();
        }
        System.GC.Collect();

        if (OnLoadingScreenFinished != null)
        {
            // Arguments are (current, previous).
            OnLoadingScreenFinished(currentScene, previousScene);
        }

        sceneState = SceneState.Run;
    }
    private void UpdateSceneRun()
    {
        if (currentScene != nextScene)
        {
            sceneState = SceneState.Reset;
        }
        // Clearing isEnabled ends the coroutine loop after this tick, leaving the machine idle
        // until the next SwitchScene.
        isEnabled = false;
        StopCoroutine(UpdateCoroutine());
    }
    private void CacheScreens()
    {
        cacheLoadingScreen = new CFPTUILoadingPopUpController[LOADING_SCREENS.Length];
        for (int i = 0; i < LOADING_SCREENS.Length; i++)
        {
            GameObject loadingPrefab = (GameObject)Resources.Load(LOADING_PREFAB_RESOURCES_PATH + LOADING_SCREENS[i]);
            // Each prefab is instantiated, parented under this manager with local transform values
            // kept, and stored inactive until picked.
            CFPTUILoadingPopUpController newItem = Instantiate<CFPTUILoadingPopUpController>(loadingPrefab.GetComponent<CFPTUILoadingPopUpController>());
            newItem.transform.SetParent(gameObject.transform, false);
            newItem.gameObject.SetActive(false);
            cacheLoadingScreen[i] = newItem;
        }
    }
    #endregion
}
