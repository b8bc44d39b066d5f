using System;
using System.Collections.Generic;
using System.IO;
using CardFightPro.Host;
using UnityEngine;
using UnityEngine.StandIn;

namespace CardFightPro.Tests
{
    /// <summary>
    /// Runs the game through the host's scene list from the repository root, with its own
    /// PlayerPrefs file and the log kept for assertions.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> Log = new List<string>();
        readonly string prefsPath = Path.Combine(Path.GetTempPath(), "cfp-prefs-" + Guid.NewGuid().ToString("N") + ".json");

        protected GameTest()
        {
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "Assets", "Resources")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            Directory.SetCurrentDirectory(root);
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
            Engine.Silent = true;
            Engine.Logged += Record;
            Engine.Reset();
        }

        void Record(LogType type, string message)
        {
            Log.Add(type == LogType.Log ? message : type + ": " + message);
        }

        protected static string Run(params string[] lines)
        {
            string output = "";
            foreach (string line in lines)
            {
                output += Game.Run(line);
            }
            return output;
        }

        /// <summary>Starts the game and waits until the main menu is up.</summary>
        protected static void StartToMenu()
        {
            Game.Start();
            Game.Wait(3f);
        }

        public void Dispose()
        {
            Engine.Logged -= Record;
            Engine.Reset();
            File.Delete(prefsPath);
        }
    }
}
