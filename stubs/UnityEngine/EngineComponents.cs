// Stand-in for Unity's Camera, Animator, Animation, ParticleSystem and Canvas (they keep their
// fields and record what they are asked to play), and for WWW, which fetches over HTTP with .NET.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode;

        public static Camera main
        {
            get
            {
                return Engine.SceneObjects(false).Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>())
                    .FirstOrDefault(c => c != null && c.enabled);
            }
        }

        /// <summary>A ray from the camera through a screen point, straight ahead for this plain view.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = transform.position + transform.rotation * new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0f) / Screen.height;
            return new Ray(origin, transform.forward);
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The triggers set, in order, and the booleans, as a record of what was asked.</summary>
        public readonly List<string> Triggers = new List<string>();
        public readonly Dictionary<string, bool> Booleans = new Dictionary<string, bool>();

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            Booleans[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return Booleans.TryGetValue(name, out value) && value;
        }
    }

    public class Animation : Behaviour
    {
        public readonly List<string> Played = new List<string>();

        public void CrossFade(string animation)
        {
            Played.Add(animation);
        }

        public bool Play(string animation)
        {
            Played.Add(animation);
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Canvas : Behaviour { }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        static readonly List<WWW> pending = new List<WWW>();
        readonly Task<string> request;
        readonly string url;

        public WWW(string url)
        {
            this.url = url;
            request = client.GetStringAsync(url);
            pending.Add(this);
        }

        /// <summary>
        /// Frames run without sleeping; a frame with a request in flight gives it up to the frame's
        /// length of real time, so that game time and a server's answer keep pace.
        /// </summary>
        internal static void WaitForPending(float seconds)
        {
            pending.RemoveAll(w => w.request.IsCompleted);
            if (pending.Count > 0)
            {
                Task.WaitAny(pending.Select(w => (Task)w.request).ToArray(), TimeSpan.FromSeconds(seconds));
            }
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get
            {
                if (!request.IsCompleted || !request.IsFaulted)
                {
                    return null;
                }
                Exception e = request.Exception.GetBaseException();
                return e.Message;
            }
        }

        public string text
        {
            get { return request.IsCompleted && !request.IsFaulted ? request.Result : ""; }
        }

        public void Dispose()
        {
            pending.Remove(this);
        }
    }
}
