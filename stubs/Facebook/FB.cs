// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): Init succeeds at once and calls
// back; app activation is logged. Nothing logs in, and no Facebook view ever covers the game.
using UnityEngine;
using UnityEngine.StandIn;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        static FB()
        {
            // A fresh start of the player (Engine.Reset) starts with the SDK not initialised.
            Engine.AfterReset += () => IsInitialized = false;
        }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Marks the SDK initialised and calls onInitComplete before returning. onHideUnity is
        /// never called, since no Facebook view is ever shown.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Debug.Log("[FB] Init");
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("[FB] ActivateApp");
        }
    }
}
