/*
 * Checks the side scripts loaded with the menu: the prototype scene menu, the reward test helper,
 * the data test log line, the network time cache, and the mockup screens. Expectations come from
 * the saved profile, the captured log and the rendered hierarchy text. Most tests act through
 * scripted sends after StartToMenu.
 */
using System;
using System.Linq;
using System.Threading;
using CardFightPro.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace CardFightPro.Tests
{
    public class OtherScriptsTests : GameTest
    {
        static CFPTPlayerData Saved()
        {
            return JsonUtility.FromJson<CFPTPlayerData>(PlayerPrefs.GetString("PlayerData"));
        }

        [Fact]
        public void PrototypeMenuLoadsTheCardFighterScenesAndLogsUnitysErrorForTheOthers()
        {
            StartToMenu();
            Run("load PTMenu", "send PTMenu ShowBallzProto");
            // A scene missing from the build settings only logs Unity's error and leaves PTMenu
            // active.
            Assert.StartsWith("Error: Scene 'BPTMPScene' couldn't be loaded because it has not been added to the build settings", Log.Last());
            Assert.Equal("PTMenu", SceneManager.GetActiveScene().name);

            Run("send PTMenu ShowCardFighterMultiplayerProto");
            Assert.Equal("CFPTMultiplayerScene", SceneManager.GetActiveScene().name);
            // PTMenu is loaded again because the previous send left it for another scene.
            Run("load PTMenu", "send PTMenu ShowCardFighterProto");
            Assert.Equal("CFPTScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void RewardTestAppliesTheArenasRewardAndTheLootOfItsChest()
        {
            StartToMenu();
            CFPTRewardTest test = GameObject.Find("RewardTest").GetComponent<CFPTRewardTest>();
            CFPTPlayerData before = Saved();

            Run("send RewardTest GenerateReward", "send RewardTest ApplyReward");
            CFPTPlayerData rewarded = Saved();
            // The reward adds its soft coins and exactly one owned chest.
            Assert.Equal(before.Economy.SoftCoins + test.rewardData.SoftCoins, rewarded.Economy.SoftCoins);
            Assert.Equal(before.Inventory.OwnedChests.Count + 1, rewarded.Inventory.OwnedChests.Count);

            Run("send RewardTest GenerateLootChest", "send RewardTest ApplyLootChest");
            // Soft coin items count their amount, while card items count their coins field, which
            // holds the coins a card paid out instead of experience.
            int lootCoins = test.loot.Sum(i => i.ChestItemType == CFPTChestItemType.SoftCoin ? i.amount : i.coins);
            Assert.Equal(rewarded.Economy.SoftCoins + lootCoins, Saved().Economy.SoftCoins);
        }

        [Fact]
        public void DataTestLogsTheTestCharacterAndTheMenuCameraRendersDepth()
        {
            StartToMenu();

            Assert.Contains("[CFPTDataTests] Character Data: test -- CardFighter/Characters/characterCatWizard", Log);
            Assert.Contains("Main Camera [Camera, EnableCameraDepthInForward] depth=Depth", Game.Show());
        }

        [Fact]
        public void NetworkTimeComesFromTheNtpServerAndIsCachedWithinTheInterval()
        {
            StartToMenu();
            CFPTTimeManagerImpl time = Singleton<CFPTTimeManagerImpl>.Instance;
            DateTime first = default(DateTime);
            // Record.Exception catches a failed request, so the assertion below can report its
            // message instead of a bare exception.
            Exception error = Record.Exception(() => first = time.GetNetworkTime());
            Assert.True(error == null, "The ntp-server replacement is not running (see README): " + error?.Message);
            // The fetched time must be no later than the local clock and at most one second behind
            // it.
            Assert.InRange((DateTime.Now - first).TotalSeconds, 0, 1);

            // A second call 20 ms later falls inside MinSecondsBetweenRequests and returns the
            // cached value unchanged.
            Thread.Sleep(20);
            Assert.Equal(first, time.GetNetworkTime());
            // With the interval at zero, every call asks again, so a new time comes back.
            time.MinSecondsBetweenRequests = 0;
            Assert.NotEqual(first, time.GetNetworkTime());
        }

        [Fact]
        public void MockupsOpenTheirSectionsAndCloseForTheMenusDeckAndStore()
        {
            StartToMenu();
            Run("send Mockups/Mockup Next", "send Mockups/CustomizationMockup ShowCardBuilder",
                "send Mockups/CustomizationMockup ShowCharacterSelection", "send Mockups/CustomizationMockup ShowSkillSelection");
            // Each Show send leaves its section open, so all three popups sit under the
            // customization mockup at once.
            Assert.Contains("  CustomizationMockup [CFPTUICustomizationMockup]\n    CardBuilder [UIPopUpController]\n    CharacterSelection [UIPopUpController]\n    SkillSelection [UIPopUpController]\n", Game.Show("Mockups"));

            // GoToMain and ShowDeck both close the customization mockup, and ShowDeck also opens
            // the menu's deck.
            Run("send Mockups/CustomizationMockup GoToMain");
            Assert.Null(GameObject.Find("Mockups/CustomizationMockup"));
            Run("send Mockups/Mockup Next", "send Mockups/CustomizationMockup ShowDeck");
            Assert.Null(GameObject.Find("Mockups/CustomizationMockup"));
            Assert.NotNull(GameObject.Find("MainMenu/Deck"));
            // ShowStore leaves Mockups with no children and opens the menu's store.
            Run("send Mockups/Mockup ShowStore");
            Assert.Equal("Mockups []\n", Game.Show("Mockups"));
            Assert.NotNull(GameObject.Find("MainMenu/Store"));
        }
    }
}
