// Stand-in for Unity's SceneManager: the build list is the host's list of scene builders; loading
// a scene destroys the scene's objects (but those kept with DontDestroyOnLoad) and builds the next.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int handle;

        public int buildIndex { get; internal set; }
        public string name { get; internal set; }

        public bool IsValid()
        {
            return handle != 0;
        }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> buildList = new List<KeyValuePair<string, Action>>();
        static Scene active;
        static int lastHandle;
        static int pendingIndex = -1;
        static AsyncOperation pendingOperation;

        internal static int ActiveHandle
        {
            get { return active.handle; }
        }

        /// <summary>The host's build settings: each scene's name and the method that creates what it holds.</summary>
        public static void SetBuildList(IList<KeyValuePair<string, Action>> scenes)
        {
            buildList.Clear();
            buildList.AddRange(scenes);
        }

        internal static void ResetScenes()
        {
            active = new Scene();
            pendingIndex = -1;
            pendingOperation = null;
        }

        internal static Scene SceneOf(int handle)
        {
            return handle == active.handle ? active : new Scene { handle = handle, buildIndex = -1, name = "DontDestroyOnLoad" };
        }

        public static int sceneCountInBuildSettings
        {
            get { return buildList.Count; }
        }

        public static Scene GetActiveScene()
        {
            // Before any scene has been loaded, this gives a scene with handle 0, so IsValid is
            // false and name is null, whereas Unity always has a valid active scene while playing.
            return active;
        }

        static int IndexOf(string sceneName)
        {
            return buildList.FindIndex(s => s.Key == sceneName);
        }

        static bool Request(int index, string label)
        {
            if (index < 0 || index >= buildList.Count)
            {
                Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
                return false;
            }
            pendingIndex = index;
            // Outside a frame, the scene is built at once, before LoadScene returns; Unity never
            // loads a scene immediately and always waits for the next frame.
            if (!Engine.InFrame)
            {
                LoadPending();
            }
            return true;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Request(sceneBuildIndex, sceneBuildIndex.ToString());
        }

        public static void LoadScene(string sceneName)
        {
            Request(IndexOf(sceneName), sceneName);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Async(sceneBuildIndex, sceneBuildIndex.ToString());
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Async(IndexOf(sceneName), sceneName);
        }

        static AsyncOperation Async(int index, string label)
        {
            if (index < 0 || index >= buildList.Count)
            {
                Request(index, label);
                return null;
            }
            pendingOperation = new AsyncOperation();
            pendingIndex = index;
            return pendingOperation;
        }

        /// <summary>Loads the requested scene; run by the frame loop at the end of a frame.</summary>
        internal static void LoadPending()
        {
            if (pendingIndex < 0 || (pendingOperation != null && !pendingOperation.allowSceneActivation))
            {
                return;
            }
            int index = pendingIndex;
            AsyncOperation operation = pendingOperation;
            pendingIndex = -1;
            pendingOperation = null;
            Engine.UnloadScene();
            active = new Scene { handle = ++lastHandle, buildIndex = index, name = buildList[index].Key };
            Engine.Build(buildList[index].Value);
            if (operation != null)
            {
                operation.Complete();
            }
        }
    }
}
