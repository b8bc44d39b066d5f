/*
 * Covers the way from launch to the main menu: the config fallback, the first-start profile,
 * quitting through Escape, menu audio and the analytics log. Serve(null) takes away the served
 * config, so the local one is used. One test calls StartToMenu twice to show that a second start
 * reads the saved profile.
 */
using System.Linq;
using CardFightPro.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace CardFightPro.Tests
{
    public class StartUpTests : GameTest
    {
        [Fact]
        public void SplashFallsBackToLocalConfigAndReachesTheMenuThroughTheLoadingView()
        {
            Serve(null);
            StartToMenu();

            Assert.Contains("Warning: [CFPTConfigManagerImpl] Using local data.", Log);
            Assert.Contains("Starting Loading Screen", Log);
            // Build index 1 is the menu scene, and beginer is the arena chosen by default.
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal("beginer", PlayerPrefs.GetString("selectedArenaId"));
            Assert.NotNull(GameObject.Find("MainMenu"));
        }

        [Fact]
        public void FirstStartCopiesTheLocalPlayerRowUnderAGuestNameAndLaterStartsLoadIt()
        {
            StartToMenu();
            CFPTPlayerData saved = JsonUtility.FromJson<CFPTPlayerData>(PlayerPrefs.GetString("PlayerData"));
            // localPlayerId is the data row that a new profile is copied from.
            CFPTPlayerData row = Singleton<CFPTDataManagerImpl>.Instance.GetPlayer("localPlayerId");
            Assert.Matches("^Guest[0-9]+$", saved.Nickname);
            Assert.Equal(row.Economy.SoftCoins, saved.Economy.SoftCoins);
            string info = Game.Show("MainMenu/PlayerInfo");
            // The level label shows one above the stored Level, so a stored 0 shows 1.
            Assert.Contains("Level [Text] \"" + (row.Level + 1) + "\"", info);
            Assert.Contains("Coins [Text] \"" + row.Economy.SoftCoins + "\"", info);
            Assert.Contains("Nickname [Text] \"" + saved.Nickname + "\"", info);

            // A second start must keep the saved guest name rather than pick a new one.
            StartToMenu();
            Assert.Contains("Nickname [Text] \"" + saved.Nickname + "\"", Game.Show("MainMenu/PlayerInfo"));
        }

        [Fact]
        public void EscapeAsksToQuitRejectClosesAndConfirmQuits()
        {
            StartToMenu();
            Run("key Escape");
            Assert.Contains("\"Are you sure you want to exit?\"", Game.Show("MainMenu/MessagePopUp"));

            // Reject only closes the dialog, and no quit is requested.
            Run("send MainMenu/MessagePopUp Reject");
            Assert.Null(GameObject.Find("MainMenu/MessagePopUp"));
            Assert.False(Engine.QuitRequested);

            Run("key Escape", "send MainMenu/MessagePopUp Confirm");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void TheMenuLoadsTheSoundBankPlaysItsMusicAndButtonsPostTheirClicks()
        {
            StartToMenu();
            Run("send MainMenu PlayClickSound");

            Assert.Contains("[Wwise] LoadBankAsync SoundBank", Log);
            Assert.Contains("[Wwise] PostEvent PlayMusicMenu", Log);
            // The click must be the latest audio event, coming after the bank load and the menu
            // music.
            Assert.Equal("[Wwise] PostEvent UiClickBasic", Log.Last(l => l.StartsWith("[Wwise]")));
        }

        [Fact]
        public void AnalyticsLogsEachRecordedEventWithItsParameters()
        {
            StartToMenu();

            // Each analytics line is the event name followed by its parameters as JSON.
            Assert.Contains(Log, l => l.StartsWith("[DDNA] gameStarted {") && l.Contains("\"clientVersion\":"));
        }
    }
}
