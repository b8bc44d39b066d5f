// The engine stand-in's runtime (no Unity counterpart): the objects of the loaded scenes, the
// messages Unity sends them in its order, the frame loop the host drives, deferred Destroy,
// Invoke, scene loading and the log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Action> nextFrame = new List<Action>();
        static int building, assetLoading;
        static bool inFrame;

        class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
            public float Repeat;
        }

        /// <summary>Every line Debug writes, with its level, for whoever listens (the tests).</summary>
        public static event Action<LogType, string> Logged;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested { get; private set; }
        public static bool Silent { get; set; }
        /// <summary>Raised at the end of Reset, for stand-ins that keep state of their own (Photon's client).</summary>
        internal static event Action AfterReset;

        public static void WriteLog(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (!Silent)
            {
                Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            }
            Logged?.Invoke(type, text);
        }

        /// <summary>Forgets every object, scene, timer and setting: a fresh start of the player.</summary>
        public static void Reset()
        {
            building = assetLoading = 0;
            foreach (GameObject go in objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray())
            {
                DestroyNow(go);
            }
            objects.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            invocations.Clear();
            nextFrame.Clear();
            Coroutines.Clear();
            building = assetLoading = 0;
            inFrame = false;
            QuitRequested = false;
            OpenedUrls.Clear();
            Time.scaledTime = Time.realTime = Time.lastDelta = 0f;
            Time.frames = 0;
            Time.timeScale = 1f;
            Input.keysDown.Clear();
            Input.touches.Clear();
            Input.mouseUp.Clear();
            Resources.ClearCache();
            PlayerPrefs.Reload();
            SceneManager.ResetScenes();
            AfterReset?.Invoke();
        }

        internal static void Quit()
        {
            foreach (Component c in SceneObjects(false).SelectMany(g => g.Live).ToArray())
            {
                Messages.Call(c, "OnApplicationQuit", null);
            }
            // Only the flag is set, so the player keeps running and Frame still works afterwards,
            // whereas a built Unity player exits after OnApplicationQuit.
            QuitRequested = true;
        }

        internal static void Register(GameObject go)
        {
            if (assetLoading > 0)
            {
                go.isAsset = true;
                return;
            }
            go.sceneHandle = SceneManager.ActiveHandle;
            objects.Add(go);
        }

        /// <summary>Runs build with Awake and OnEnable held back until it returns, as a scene load does.</summary>
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                WakeAll();
            }
        }

        internal static T LoadAsset<T>(Func<T> load)
        {
            assetLoading++;
            try
            {
                return load();
            }
            finally
            {
                assetLoading--;
            }
        }

        static bool Sleeping(GameObject go)
        {
            return go.isAsset || building > 0;
        }

        static void WakeAll()
        {
            foreach (GameObject go in SceneObjects(false).ToArray())
            {
                foreach (Component c in go.Live.ToArray())
                {
                    Wake(c);
                }
            }
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Call(c, "Awake", null);
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.enableSent && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enableSent = true;
                Messages.Call(c, "OnEnable", null);
            }
        }

        static void Sleep(Component c)
        {
            if (c.enableSent)
            {
                c.enableSent = false;
                Messages.Call(c, "OnDisable", null);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.gameObject.activeInHierarchy)
            {
                Coroutines.StopAll(mb);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!Sleeping(c.gameObject))
            {
                Wake(c);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || Sleeping(b.gameObject))
            {
                return;
            }
            if (b.enabled)
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (Sleeping(go) || wasActive == go.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject child in go.SelfAndDescendants(true).ToArray())
            {
                foreach (Component c in child.Live.ToArray())
                {
                    if (go.activeInHierarchy)
                    {
                        Wake(c);
                    }
                    else
                    {
                        Sleep(c);
                    }
                }
            }
        }

        /// <summary>Objects of the loaded scenes, roots in creation order, each followed by its children.</summary>
        public static IEnumerable<GameObject> SceneObjects(bool includeInactive)
        {
            foreach (GameObject root in objects.Where(g => !g.destroyed && g.transform.parent == null).ToArray())
            {
                foreach (GameObject go in root.SelfAndDescendants(includeInactive))
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (type == typeof(GameObject))
            {
                return SceneObjects(false).Cast<Object>();
            }
            return SceneObjects(false).SelectMany(g => g.Live).Where(c => type.IsInstanceOfType(c)).Cast<Object>();
        }

        internal static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject go in SceneObjects(false))
            {
                if (go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = go.transform;
                bool matches = true;
                for (int i = parts.Length - 2; i >= 0 && matches; i--)
                {
                    t = t.parent;
                    matches = t != null && t.name == parts[i];
                }
                if (matches && (!path.StartsWith("/") || t.parent == null))
                {
                    return go;
                }
            }
            return null;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null)
            {
                return;
            }
            if (t > 0f)
            {
                timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            }
            else if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                GameObject[] tree = go.SelfAndDescendants(true).ToArray();
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.Live.ToArray())
                    {
                        Sleep(c);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.Live.ToArray())
                    {
                        DestroyComponent(c, false);
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                Sleep(component);
                DestroyComponent(component, true);
                return;
            }
            // Any other object, such as a ScriptableObject, is only marked destroyed here; Unity
            // would also send it OnDisable and OnDestroy.
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool remove)
        {
            if (c.awoken)
            {
                Messages.Call(c, "OnDestroy", null);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
                invocations.RemoveAll(i => i.Target == mb);
            }
            c.destroyed = true;
            if (remove)
            {
                c.gameObject.components.Remove(c);
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { Target = target, Method = method, Due = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invocations.RemoveAll(i => ReferenceEquals(i.Target, target) && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invocations.Any(i => ReferenceEquals(i.Target, target) && i.Method == method);
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            return SceneObjects(false).SelectMany(g => g.Live).OfType<Behaviour>().ToArray();
        }

        /// <summary>
        /// One frame of dt seconds: Start for what is new, Update, due Invokes and coroutines,
        /// LateUpdate, end-of-frame coroutines, then the destroys and a requested scene load.
        /// </summary>
        public static void Frame(float dt)
        {
            // Unlike Unity's loop, no FixedUpdate, OnGUI or rendering step runs, and the clocks
            // move only by the dt the host passes, never by the wall clock. A frame with dt 0
            // leaves Time.time unchanged, so no WaitForSeconds or delayed Destroy can come due in
            // it.
            inFrame = true;
            try
            {
                WWW.WaitForPending(dt);
                Time.lastDelta = dt;
                Time.scaledTime += dt * Time.timeScale;
                Time.realTime += dt;
                Time.frames++;

                foreach (Behaviour b in Behaviours())
                {
                    if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                    {
                        b.started = true;
                        Messages.Call(b, "Start", null);
                    }
                }
                foreach (Behaviour b in Behaviours())
                {
                    if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    {
                        Messages.Call(b, "Update", null);
                    }
                }
                RunInvocations();
                Coroutines.Resume(false);
                foreach (Behaviour b in Behaviours())
                {
                    if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    {
                        Messages.Call(b, "LateUpdate", null);
                    }
                }
                Coroutines.Resume(true);
                Input.keysDown.Clear();
                Input.touches.Clear();
                Input.mouseUp.Clear();
                foreach (KeyValuePair<float, Object> timed in timedDestroy.ToArray())
                {
                    if (Time.time >= timed.Key)
                    {
                        timedDestroy.Remove(timed);
                        Destroy(timed.Value, 0f);
                    }
                }
                FlushDestroys();
                Action[] due = nextFrame.ToArray();
                nextFrame.Clear();
                foreach (Action action in due)
                {
                    action();
                }
            }
            finally
            {
                inFrame = false;
            }
            SceneManager.LoadPending();
        }

        /// <summary>Runs action at the end of the next frame (an asynchronous load finishing).</summary>
        internal static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        internal static bool InFrame
        {
            get { return inFrame; }
        }

        static void RunInvocations()
        {
            foreach (Invocation invocation in invocations.ToArray())
            {
                if (Time.time < invocation.Due || !invocations.Contains(invocation))
                {
                    continue;
                }
                if (invocation.Repeat > 0f)
                {
                    invocation.Due += invocation.Repeat;
                }
                else
                {
                    invocations.Remove(invocation);
                }
                if (invocation.Target != null && invocation.Target.gameObject.activeInHierarchy)
                {
                    Messages.Call(invocation.Target, invocation.Method, null);
                }
            }
        }

        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        /// <summary>Destroys the scene's objects but those kept with DontDestroyOnLoad.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.Where(g => !g.destroyed && g.transform.parent == null && !g.keptOnLoad).ToArray())
            {
                DestroyNow(go);
            }
            pendingDestroy.Clear();
            timedDestroy.Clear();
        }

        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        public static void Touch(Vector2 position, TouchPhase phase)
        {
            Input.touches.Add(new Touch { fingerId = 0, position = position, phase = phase });
            Input.mousePosition = position;
            if (phase == TouchPhase.Ended)
            {
                Input.mouseUp.Add(0);
            }
        }
    }
}
