using System;
using System.Collections.Generic;
using System.IO;
using CardFightPro.Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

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

        /// <summary>
        /// What the config-server replacement serves at /cow/config.json (null: nothing, an
        /// error answer). .ci/run starts it on the folder CONFIG_SERVER_DIR names.
        /// </summary>
        protected static void Serve(string configJson)
        {
            string folder = Environment.GetEnvironmentVariable("CONFIG_SERVER_DIR");
            if (folder == null)
            {
                Assert.True(configJson == null, "The config-server replacement is not running (see README).");
                return;
            }
            string file = Path.Combine(folder, "cow", "config.json");
            if (configJson == null)
            {
                File.Delete(file);
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, configJson);
            }
        }

        /// <summary>
        /// Saves the new player's profile (PlayerDB row "localPlayerId") with every tutorial of
        /// CFPTTutorialDB completed, for tests of a player past the tutorials; call before starting.
        /// </summary>
        protected static void SkipTutorials()
        {
            CFPTPlayerData player = Resources.Load<CFPTPlayerDB>("DB/CFPTPlayerDB").DBValues.Find(p => p.Id == "localPlayerId");
            player.Nickname = "Guest1";
            player.CompletedTutorials = Resources.Load<CFPTTutorialDB>("DB/CFPTTutorialDB").DBValues.ConvertAll(t => t.Id);
            PlayerPrefs.SetString("PlayerData", JsonUtility.ToJson(player));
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
