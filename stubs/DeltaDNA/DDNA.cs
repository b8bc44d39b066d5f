// Stand-in for the DeltaDNA SDK's DDNA entry point: starting the SDK and recording events are
// written to the log (Debug.Log) instead of being sent to the collect service.
using UnityEngine;
using UnityEngine.StandIn;

namespace DeltaDNA
{
    public class DDNA
    {
        static DDNA instance;

        static DDNA()
        {
            // A fresh start of the player (Engine.Reset) gets a new SDK instance.
            Engine.AfterReset += () => instance = null;
        }

        DDNA()
        {
        }

        public static DDNA Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DDNA();
                }
                return instance;
            }
        }

        /// <summary>The game's version, sent with the start line.</summary>
        public string ClientVersion { get; set; }

        /// <summary>The stand-in writes its lines at every level, so the level changes nothing.</summary>
        public void SetLoggingLevel(Logger.Level level)
        {
        }

        public void StartSDK(string environmentKey, string collectURL, string engageURL)
        {
            Debug.Log("[DDNA] StartSDK environmentKey=" + environmentKey + " collectURL=" + collectURL
                + " engageURL=" + engageURL + " clientVersion=" + ClientVersion);
        }

        /// <summary>Logs one line: the event's name and its parameters as JSON.</summary>
        public void RecordEvent(GameEvent gameEvent)
        {
            Debug.Log("[DDNA] " + gameEvent.Name + " " + Json.Write(gameEvent.Parameters));
        }
    }
}
