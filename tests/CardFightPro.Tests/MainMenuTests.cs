/*
 * Drives the main menu through scripted sends and checks both the rendered hierarchy text and the
 * saved profile. It covers arena browsing and unlocking, the chest slots and their timers, opening
 * chests by time or with gems, the open-chest popup sequence, and the timed reward. The
 * constructor skips the tutorials and subscribes to the chest-opened event, so every opened
 * chest's items land in the loot field. Tests then use those items to compute the expected
 * balances.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CardFightPro.Host;
using UnityEngine;
using Xunit;

namespace CardFightPro.Tests
{
    public class MainMenuTests : GameTest, IDisposable
    {
        /// <summary>
        /// Items of the most recently opened chest, set by Opened; it stays null until a chest
        /// opens in the current test.
        /// </summary>
        List<CFPTChestItem> loot;

        public MainMenuTests()
        {
            CFPTChestManagerImpl.OnChestOpened += Opened;
            SkipTutorials();
        }

        void Opened(CFPTUIOpenChestPopUpController.CFPTUIOpenChestData data)
        {
            loot = data.ChestItems;
        }

        /// <summary>
        /// Unsubscribes first, because OnChestOpened is static and outlives this instance, and only
        /// then runs the inherited Dispose.
        /// </summary>
        void IDisposable.Dispose()
        {
            CFPTChestManagerImpl.OnChestOpened -= Opened;
            Dispose();
        }

        /// <summary>
        /// Reads the profile as stored in PlayerPrefs, so asserts on it show what was persisted,
        /// not just what is in memory.
        /// </summary>
        static CFPTPlayerData Saved()
        {
            return JsonUtility.FromJson<CFPTPlayerData>(PlayerPrefs.GetString("PlayerData"));
        }

        static string Slot(int slot)
        {
            return Game.Show("MainMenu/ChestSlots/Slot" + slot);
        }

        /// <summary>
        /// Totals the amount of every item of one type, and returns 0 when the chest gave none of
        /// that type.
        /// </summary>
        static int Sum(List<CFPTChestItem> items, CFPTChestItemType type)
        {
            return items.Where(i => i.ChestItemType == type).Sum(i => i.amount);
        }

        [Fact]
        public void ArenasWrapRoundShowTheirDataOnlyAPlayableOneIsSelectedAndTheListShowsAll()
        {
            StartToMenu();
            // Going back from the first arena wraps to the last one, which is locked and shows its
            // point threshold and its pool.
            Run("send MainMenu/ArenaSelector PreviousArena");
            string arena = Game.Show("MainMenu/ArenaSelector/Arena");
            Assert.Contains("Title [Text] \"Lava Peak\"", arena);
            Assert.Contains("Locked []", arena);
            Assert.Contains("MinPoints [CFPTUIStaticCounterController, Text] \"150\"", arena);
            Assert.Contains("Pool [CFPTUIStaticCounterController, Text] \"0/400\"", arena);

            // Selecting a locked arena leaves the saved choice on beginer.
            Run("send MainMenu/ArenaSelector/Arena SelectArena");
            Assert.Equal("beginer", PlayerPrefs.GetString("selectedArenaId"));

            Run("send MainMenu/ArenaSelector NextArena", "send MainMenu/ArenaSelector/Arena SelectArena");
            Assert.Contains("Fee [CFPTUIStaticCounterController, Text] \"10\"", Game.Show("MainMenu/ArenaSelector/Arena"));
            Assert.Equal("Arena1", PlayerPrefs.GetString("selectedArenaId"));

            // The list popup holds four arena entries; selecting the first and then the second
            // switches the saved arena between beginer and Arena1.
            Run("send MainMenu ShowArenaList", "send MainMenu/ArenaListPopUp/Arenas/Arena(Clone)#0 SelectArena");
            Assert.Equal(4, Game.Show("MainMenu/ArenaListPopUp").Split("Arena(Clone)").Length - 1);
            Assert.Equal("beginer", PlayerPrefs.GetString("selectedArenaId"));
            Run("send MainMenu/ArenaListPopUp/Arenas/Arena(Clone)#1 SelectArena");
            Assert.Equal("Arena1", PlayerPrefs.GetString("selectedArenaId"));
        }

        [Fact]
        public void PointsUnlockAnArenaOnTheNextMenuAndLosingThemLocksItAgain()
        {
            StartToMenu();
            // 60 points are enough for Arena2, but the unlock shows only after the menu scene is
            // loaded again.
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Points = 60;
            Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();
            Run("load 1", "send MainMenu/ArenaSelector NextArena", "send MainMenu/ArenaSelector/Arena SelectArena");
            Assert.DoesNotContain("Locked []", Game.Show("MainMenu/ArenaSelector/Arena"));
            Assert.Equal("Arena2", PlayerPrefs.GetString("selectedArenaId"));
            Assert.Equal("Arena2", Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerArenaId());

            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Points = 10;
            Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();
            Run("load 1", "send MainMenu/ArenaSelector NextArena");
            // Dropping back to 10 points takes Arena2 out of the player's arena data, and its view
            // locks again.
            Assert.Null(Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerArenaData("Arena2"));
            Assert.Contains("Locked []", Game.Show("MainMenu/ArenaSelector/Arena"));
        }

        [Fact]
        public void ChestSlotsShowTheirStatesAndAStartedChestUnlocksWhenItsTimeHasPassed()
        {
            StartToMenu();
            // The starting profile has slot 0 unlocked, slot 1 ready to start, and slot 3 empty.
            Assert.Contains("Unlocked [", Slot(0));
            Assert.Contains("ReadyToOpen [", Slot(1));
            Assert.Contains("Empty [", Slot(3));

            Run("send MainMenu/ChestSlots/Slot1 OpenChest");
            string info = Game.Show("MainMenu/ChestInfoPopUp");
            Assert.Contains("Coins [Text] \"60 - 100\"", info);
            Assert.Contains("OpenByTime [CFPTUIStaticCounterController, Text] \"10S\"", info);

            // Starting the timer closes the info popup, and while one chest is opening, the next
            // ready slot shows as locked.
            Run("send MainMenu/ChestInfoPopUp/Info OpenByTime");
            Assert.Null(GameObject.Find("MainMenu/ChestInfoPopUp"));
            Assert.Matches("Timer \\[CFPTUIChestTimerTextController, Text\\] \"[0-9]+S\"", Slot(1));
            Assert.Contains("Locked [", Slot(2));

            // The unlock time is real time: the opening chest is taken back past its 10 s.
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.ChestOpening.OpeningTime = DateTime.Now.AddSeconds(-10).ToString("o");
            // Waits a little over one second so the slot views pick up the changed opening time.
            Run("wait 1.1");
            Assert.Contains("Unlocked [", Slot(1));
            Assert.Contains("ReadyToOpen [", Slot(2));

            // Opening an unlocked chest empties its slot and brings up the open-chest popup.
            Run("send MainMenu/ChestSlots/Slot1 OpenChest");
            Assert.NotNull(GameObject.Find("MainMenu/OpenChest"));
            Assert.Contains("Empty [", Slot(1));
        }

        [Fact]
        public void OpenNowSaysWhenGemsAreShortAndOtherwisePaysTheChestPriceAndOpensIt()
        {
            StartToMenu();
            // With slot 1 already opening, OpenNow on slot 2 is refused with a message, and the
            // saved gem count stays at 20.
            Run("send MainMenu/ChestSlots/Slot1 OpenChest", "send MainMenu/ChestInfoPopUp/Info OpenByTime",
                "send MainMenu/ChestSlots/Slot2 OpenChest", "send MainMenu/ChestInfoPopUp/Info OpenNow");
            Assert.Contains("\"You can't open this chest. You don't have enough gems\"", Game.Show("MainMenu/MessagePopUp"));
            Assert.Equal(20, Saved().Economy.HardCoins);

            Run("send MainMenu/MessagePopUp Accept", "send MainMenu/ChestInfoPopUp Close", "send MainMenu/ChestSlots/Slot1 OpenChest");
            Assert.Null(GameObject.Find("MainMenu/MessagePopUp"));
            Assert.Contains("OpenNow [", Game.Show("MainMenu/ChestInfoPopUp"));

            Run("send MainMenu/ChestInfoPopUp/Info OpenNow");
            // The expected balance is 20 gems minus slot 1's price of 5, plus any gems the chest
            // itself gave.
            Assert.Equal(20 - 5 + Sum(loot, CFPTChestItemType.HardCoin), Saved().Economy.HardCoins);
            Assert.NotNull(GameObject.Find("MainMenu/OpenChest"));
            Assert.Contains("Empty [", Slot(1));
        }

        [Fact]
        public void OpenNowOnTheOpeningChestChecksAndChargesThePriceShownForItsTimeLeft()
        {
            StartToMenu();
            Run("send MainMenu/ChestSlots/Slot1 OpenChest", "send MainMenu/ChestInfoPopUp/Info OpenByTime");
            // 6 s of the chest's 10 s have passed: 3 of its 5 gems are off the price.
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.ChestOpening.OpeningTime = DateTime.Now.AddSeconds(-6).ToString("o");
            // 3 gems cover the reduced price of 2 but not the full 5, which proves the check uses
            // the time-left price.
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.HardCoins = 3;
            Run("send MainMenu/ChestSlots/Slot1 OpenChest");
            Assert.Contains("OpenNow [CFPTUIStaticCounterController, Text] \"2\"", Game.Show("MainMenu/ChestInfoPopUp"));

            Run("send MainMenu/ChestInfoPopUp/Info OpenNow");
            Assert.NotNull(GameObject.Find("MainMenu/OpenChest"));
            Assert.Equal(3 - 2 + Sum(loot, CFPTChestItemType.HardCoin), Saved().Economy.HardCoins);
        }

        [Fact]
        public void AnOpenedChestGoesToTheProfileAndThePopUpShowsOneItemATapThenTheSummaryThenCloses()
        {
            StartToMenu();
            CFPTPlayerData before = Saved();
            Run("send MainMenu/ChestSlots/Slot0 OpenChest");

            CFPTPlayerData after = Saved();
            Assert.Equal(before.Economy.SoftCoins + Sum(loot, CFPTChestItemType.SoftCoin), after.Economy.SoftCoins);
            Assert.Equal(before.Experience + Sum(loot, CFPTChestItemType.Experience), after.Experience);
            // Each card item adds its amount to that card's experience.
            foreach (CFPTChestItem card in loot.Where(i => i.ChestItemType == CFPTChestItemType.Card))
            {
                Assert.Equal(before.Inventory.GetCard(card.Id).Experience + card.amount, after.Inventory.GetCard(card.Id).Experience);
            }

            Run("wait 5");
            for (int i = 0; i < loot.Count; i++)
            {
                Assert.Contains("Amount [Text] \"x" + loot[i].amount + "\"", Game.Show("MainMenu/OpenChest/Opened/Card"));
                // Each tap, after a wait of just over a second, advances the popup by one item.
                Run("wait 1.1", "send MainMenu/OpenChest ChestTap");
            }
            // After the last item, the summary shows entries Card0 up to Card(count-1) and no
            // more; for example, three items give Card0, Card1 and Card2 but no Card3.
            Assert.Contains("Card" + (loot.Count - 1) + " [", Game.Show("MainMenu/OpenChest/Done"));
            Assert.DoesNotContain("Card" + loot.Count + " [", Game.Show("MainMenu/OpenChest/Done"));

            // A tap on the summary closes the popup.
            Run("send MainMenu/OpenChest ChestTap");
            Assert.Null(GameObject.Find("MainMenu/OpenChest"));
        }

        [Fact]
        public void AnOpenChestPopUpWithoutADoneViewStillReachesDoneAndCloses()
        {
            StartToMenu();
            Run("send MainMenu/ChestSlots/Slot0 OpenChest");
            // Taking away the summary view checks that the tap sequence copes with a null
            // DoneState.
            GameObject.Find("MainMenu/OpenChest").GetComponent<CFPTUIOpenChestPopUpController>().DoneState = null;
            Run("wait 5");
            for (int i = 0; i < loot.Count; i++)
            {
                Run("wait 1.1", "send MainMenu/OpenChest ChestTap");
            }
            // No logged line may start with Exception.
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));

            Run("send MainMenu/OpenChest ChestTap");
            Assert.Null(GameObject.Find("MainMenu/OpenChest"));
        }

        [Fact]
        public void TheTimedRewardWhenDueGivesTheArenaPrizeAndChestThenCountsDown()
        {
            StartToMenu();
            // A fresh profile's reward is already due, so the timer reads Tap to Open.
            Assert.Contains("Timer [Text] \"Tap to Open\"", Game.Show("MainMenu/TimedReward"));
            CFPTPlayerData before = Saved();
            string arenaId = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerArenaId();
            CFPTArenaData arena = Singleton<CFPTArenaManagerImpl>.Instance.GetArenaData(arenaId);

            Run("send MainMenu/TimedReward Tap");
            CFPTPlayerData after = Saved();
            // The tap gives the arena's prize plus the soft coins of the chest that comes with it,
            // and stamps LastRewardTime as a file time close to now.
            Assert.Equal(before.Economy.SoftCoins + arena.RewardData.Prize + Sum(loot, CFPTChestItemType.SoftCoin), after.Economy.SoftCoins);
            Assert.InRange(DateTime.Now - DateTime.FromFileTime(after.LastRewardTime), TimeSpan.Zero, TimeSpan.FromSeconds(5));
            Assert.NotNull(GameObject.Find("MainMenu/OpenChest"));
            Assert.Matches("Timer \\[Text\\] \"00:0[01]:[0-9]{2}\"", Game.Show("MainMenu/TimedReward"));
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The countdown is formatted again under en-US and must still read as a duration
            // rather than a 12-hour clock time; the culture is restored right after.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            string twelveHour = Run("wait 1.1", "show MainMenu/TimedReward");
            CultureInfo.CurrentCulture = culture;
            Assert.Matches("Timer \\[Text\\] \"00:0[01]:[0-9]{2}\"", twelveHour);

            // A second tap before the countdown ends pays nothing.
            Run("send MainMenu/TimedReward Tap");
            Assert.Equal(after.Economy.SoftCoins, Saved().Economy.SoftCoins);

            // Moving the last reward back by the arena's whole reward time makes the reward due
            // again.
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.LastRewardTime = DateTime.Now.AddSeconds(-arena.RewardData.Time).ToFileTime();
            Run("wait 1.1");
            Assert.Contains("Timer [Text] \"Tap to Open\"", Game.Show("MainMenu/TimedReward"));
        }
    }
}
