/*
 * Checks how start-up merges the config served at launch with the copy cached in PlayerPrefs under
 * local_config, choosing by version, and how a served block dialog behaves. Each test serves a
 * JSON config, starts to the menu, and then inspects the live config manager, the saved string, or
 * the dialog through scripted button sends.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace CardFightPro.Tests
{
    public class ConfigTests : GameTest
    {
        /// <summary>
        /// A config that asks for the block dialog; one test uses Replace to blank its URL and
        /// reach the quit branch.
        /// </summary>
        const string Block = "{\"Version\":\"3\",\"ShowBlockDialog\":true,\"BlockDialogMessage\":\"Update the game.\",\"BlockDialogUrl\":\"URL\"}";

        [Fact]
        public void TheServedConfigWinsOverAnOlderLocalOneAndIsSaved()
        {
            PlayerPrefs.SetString("local_config", "{\"Version\":\"1\",\"DisableMultiplayer\":false}");
            Serve("{\"Version\":\"2\",\"DisableMultiplayer\":true}");
            StartToMenu();

            Assert.True(Singleton<CFPTConfigManagerImpl>.Instance.ConfigData.DisableMultiplayer);
            // The newer served version also replaces the cached copy, not only the live config.
            Assert.Equal("2", CFPTConfigData.Deserialize(PlayerPrefs.GetString("local_config")).Version);
        }

        [Fact]
        public void ANewerLocalConfigIsKept()
        {
            PlayerPrefs.SetString("local_config", "{\"Version\":\"5\",\"DisableAI\":true}");
            Serve("{\"Version\":\"2\",\"DisableAI\":false}");
            StartToMenu();

            Assert.True(Singleton<CFPTConfigManagerImpl>.Instance.ConfigData.DisableAI);
        }

        [Fact]
        public void TheBlockDialogShowsItsMessageAndItsButtonsOpenTheUrlQuitOrContinue()
        {
            Serve(Block);
            StartToMenu();
            Assert.Contains("Message [Text] \"Update the game.\"", CardFightPro.Host.Game.Show("BlockGamePopUp"));

            Run("send BlockGamePopUp GoToBlockUrl");
            Assert.Equal(new[] { "URL" }, Engine.OpenedUrls);
            Run("send BlockGamePopUp Accept", "wait 3");
            Assert.NotNull(GameObject.Find("MainMenu"));

            // With no URL, the same button asks the engine to quit instead of opening a link.
            Serve(Block.Replace("URL", ""));
            StartToMenu();
            Run("send BlockGamePopUp GoToBlockUrl");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void QuitGameOnTheBlockDialogQuits()
        {
            Serve(Block);
            StartToMenu();
            Run("send BlockGamePopUp QuitGame");

            Assert.True(Engine.QuitRequested);
        }
    }
}
