/*
 * Checks the deck editor, card info, upgrades, upgrade prices and player levelling from the main
 * menu. Each test starts at the menu and taps through UI objects by path with Run's send commands.
 * It then reads back Game.Show's text dump, the in-memory managers, or the player data saved as
 * JSON in PlayerPrefs through Saved. SlotN maps to Cards[N-1], so Slot6 is Cards[5]. The coin
 * figures chain from a balance of 200: a 20-coin upgrade leaves 180, and a second one leaves 160.
 */
using System.Collections.Generic;
using CardFightPro.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CardFightPro.Tests
{
    public class CardsTests : GameTest
    {
        /// <summary>
        /// The first card in the owned-cards list. (Clone) marks both the row and the card as
        /// runtime copies of prefabs.
        /// </summary>
        const string FirstOwned = "OwnedCards/CardsRow(Clone)/InventoryCard(Clone)";

        /// <summary>
        /// Reads back what was written to PlayerPrefs, so these checks see the saved state rather
        /// than the live objects.
        /// </summary>
        static CFPTPlayerData Saved()
        {
            return JsonUtility.FromJson<CFPTPlayerData>(PlayerPrefs.GetString("PlayerData"));
        }

        /// <summary>
        /// Selects the slot, opens its info and presses Upgrade, in the order a player would.
        /// </summary>
        static void Upgrade(string slot)
        {
            Run("send " + slot + " SelectCard", "send " + slot + " ShowCardInfo", "send CardInfoPopUp/Upgrade UpgradeCard");
        }

        [Fact]
        public void UsingAnOwnedCardOnADeckCardSwapsThemSavesTheDeckAndChangesTheAverageManaCost()
        {
            StartToMenu();
            Run("send MainMenu ShowDeck");
            // The deck starts at an average cost of 2.5. Putting meteor into Slot6 in place of
            // interrupt raises it to 3.1.
            Assert.Contains("\"Average Mana Cost: 2.5\"", Game.Show("AverageManaCost"));

            Run("send " + FirstOwned + " SelectCard", "send " + FirstOwned + " UseCard");
            Assert.Contains("\"Meteor\"", Game.Show("CardForReplace"));
            // Tapping Slot6 while the replace view is open makes the swap. Meteor lands in
            // Cards[5], the deck is saved, and a [DDNA] spellChanged line with cardIn meteor and
            // cardOut interrupt is logged.
            Run("send Slot6 SelectCard");

            Assert.Equal("meteor", Saved().Inventory.OwnedDecks[0].Cards[5]);
            Assert.Contains("\"Average Mana Cost: 3.1\"", Game.Show("AverageManaCost"));
            Assert.Contains(Log, l => l.StartsWith("[DDNA] spellChanged") && l.Contains("\"cardIn\":\"meteor\",\"cardOut\":\"interrupt\""));

            // The card that went out now sits first in the owned list, so using it again offers
            // Interrupt.
            Run("send " + FirstOwned + " UseCard");
            Assert.Contains("\"Interrupt\"", Game.Show("CardForReplace"));
        }

        [Fact]
        public void EditingTheSelectedSecondDeckSavesThatDeckAndLeavesTheFirst()
        {
            StartToMenu();
            CFPTPlayerData player = Singleton<CFPTPlayerManagerImpl>.Instance.Player;
            // A second deck copies the first deck's cards and is made the selected one. The same
            // edit must then change only OwnedDecks[1].
            CFPTDeckData second = new CFPTDeckData();
            second.Id = "deck02";
            second.Cards.AddRange(player.Inventory.OwnedDecks[0].Cards);
            player.Inventory.OwnedDecks.Add(second);
            player.Setup.Deck = "deck02";
            Run("send MainMenu ShowDeck", "send " + FirstOwned + " SelectCard", "send " + FirstOwned + " UseCard", "send Slot6 SelectCard");

            Assert.Equal("interrupt", Saved().Inventory.OwnedDecks[0].Cards[5]);
            Assert.Equal("meteor", Saved().Inventory.OwnedDecks[1].Cards[5]);
        }

        [Fact]
        public void ClosingTheReplaceViewKeepsTheDeckAndADeckCardTappedAfterIsOnlySelected()
        {
            StartToMenu();
            // After CloseUseCard the replace view is gone, so the Slot6 tap only selects that
            // slot. The deck still holds interrupt, and the owned card is still listed.
            Run("send MainMenu ShowDeck", "send " + FirstOwned + " UseCard", "send CardForReplace CloseUseCard", "send Slot6 SelectCard");

            Assert.Equal("interrupt", Saved().Inventory.OwnedDecks[0].Cards[5]);
            Assert.Null(GameObject.Find("CardForReplace"));
            Assert.NotNull(GameObject.Find("Slot6/Selected"));
            Assert.NotNull(GameObject.Find(FirstOwned));
        }

        [Fact]
        public void CardInfoShowsEachSelectedCardsLevelTypeRarityDescriptionAndStats()
        {
            StartToMenu();
            Run("send MainMenu ShowDeck", "send Slot4 SelectCard", "send Slot4 ShowCardInfo");
            string info = Game.Show("CardInfoPopUp");
            // Slot4 holds poison at level 1. Its stat line shows the current value and, in green,
            // the gain at the next level.
            Assert.Contains("Level [Text] \"Level 1\"", info);
            Assert.Contains("\"Type: Debuff\"", info);
            Assert.Contains("\"Rarity: Rare\"", info);
            Assert.Contains("\"Poisons the enemy wizard, dealing damage every second.\"", info);
            Assert.Contains("DamagePerSecond [Text] \"2.00/s <color=#29D811FF>+0.50/s</color>\"", info);

            Run("send CardInfoPopUp Close", "send Slot8 SelectCard", "send Slot8 ShowCardInfo");
            info = Game.Show("CardInfoPopUp");
            Assert.Contains("\"Big Guy\"", info);
            Assert.Contains("Health [Text] \"30.00\"", info);

            // At the last level there is no next level, so no change is shown.
            Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerCard("fireball").Level = 4;
            Assert.Equal("18.00", CFPTUIUpdateCardStatController.GetDamageText("fireball", true));
        }

        [Fact]
        public void TheStatsPanelKeepsItsOwnCardsUpgradePreviewWhenAnotherCardIsUpgradedAndSetsItsCancelNextSpellText()
        {
            StartToMenu();
            Run("send MainMenu ShowDeck", "send Slot4 SelectCard", "send Slot4 ShowCardInfo");
            // The stats panel shown for Slot4's card gets a CancelNextSpell text preset to
            // placeholder, so that a refresh is visible.
            CFPTUICardInfoStatsController stats = GameObject.Find("CardInfoPopUp/Stats/CardInfoStats(Clone)").GetComponent<CFPTUICardInfoStatsController>();
            stats.CancelNextSpellText = new GameObject("CancelNextSpell").AddComponent<Text>();
            stats.CancelNextSpellText.text = "placeholder";

            // Upgrading fireball, a different card, must refresh the panel yet keep poison's own
            // +0.50/s preview and write 0.00 to the cancel text.
            Singleton<CFPTPlayerManagerImpl>.Instance.UpgradeCard("fireball");
            Assert.Contains("DamagePerSecond [Text] \"2.00/s <color=#29D811FF>+0.50/s</color>\"", Game.Show("CardInfoPopUp"));
            Assert.Equal("0.00", stats.CancelNextSpellText.text);
        }

        [Fact]
        public void UpgradesPayRaiseTheCardAddPlayerExperienceAndTheThresholdRaisesThePlayerLevel()
        {
            StartToMenu();
            Run("send MainMenu ShowDeck");
            // Slot1's fireball costs 20, so 200 coins become 180, and the player gains 10
            // experience toward a threshold of 20.
            Upgrade("Slot1");
            Assert.Contains("Coins [Text] \"180\"", Game.Show("MainMenu/PlayerInfo"));
            Assert.Contains("Experience [Text] \"10/20\"", Game.Show("MainMenu/PlayerInfo"));
            Assert.Contains("Name [Text] \"Fireball\"", Game.Show("CardUpgradePopUp"));

            Run("send CardUpgradePopUp Close", "send CardInfoPopUp Close");
            // Slot3's Healing Light goes to level 2, adding 3.00 and another 10 experience. That
            // reaches 20, so the player goes to level 1 with 0 left over, max health becomes 110,
            // and 160 coins are saved.
            Upgrade("Slot3");
            string upgraded = Game.Show("CardUpgradePopUp");
            Assert.Contains("Name [Text] \"Healing Light\"", upgraded);
            Assert.Contains("Level [Text] \"Level 2\"", upgraded);
            Assert.Contains("Change [Text] \"+3.00\"", upgraded);
            Assert.Contains("NewHealth [Text] \"110\"", Game.Show("LevelUpPopUp"));
            CFPTPlayerData saved = Saved();
            Assert.Equal(new[] { 1, 0, 160 }, new[] { saved.Level, (int)saved.Experience, saved.Economy.SoftCoins });
            // The upgraded card keeps its own experience too, 2 after this upgrade.
            Assert.Equal(2f, saved.Inventory.GetCard("health").Experience);
        }

        [Fact]
        public void AnUpgradeCostingMoreThanTheCoinsShowsTheMessageAndChangesNothing()
        {
            StartToMenu();
            Run("send MainMenu ShowDeck");
            Upgrade("Slot1");
            Run("send CardUpgradePopUp Close", "send CardInfoPopUp Close");
            // The first owned card, meteor, costs more than the 180 coins left. The message shows,
            // and neither its level 0 nor the coins change.
            Upgrade(FirstOwned);

            Assert.Contains("You don't have enough coins", Game.Show("MainMenu/MessagePopUp"));
            Assert.Equal(new[] { 0, 180 }, new[] { Saved().Inventory.GetCard("meteor").Level, Saved().Economy.SoftCoins });
            // Accept must close the message popup.
            Run("send MessagePopUp Accept");
            Assert.Null(GameObject.Find("MessagePopUp"));
        }

        [Fact]
        public void UpgradePriceFollowsTheCardsRarityAndThePlayersLevelOfIt()
        {
            StartToMenu();
            CFPTStoreManagerImpl store = Singleton<CFPTStoreManagerImpl>.Instance;
            // Prices follow rarity and the card's current level: fireball 20, rare poison 50, and
            // lighningBolt 100 at level 0. After one upgrade, fireball's next price is 50.
            Assert.Equal(20, store.GetCurrentCardLevelUpgradePriceData("fireball").SoftCoins);
            Assert.Equal(50, store.GetCurrentCardLevelUpgradePriceData("poison").SoftCoins);
            Assert.Equal(100, store.GetCardUpgradePriceData("lighningBolt", 0).SoftCoins);

            Singleton<CFPTPlayerManagerImpl>.Instance.UpgradeCard("fireball");
            Assert.Equal(50, store.GetCurrentCardLevelUpgradePriceData("fireball").SoftCoins);
        }

        [Fact]
        public void ExperienceReachingTheThresholdRaisesOneLevelAndCarriesTheRest()
        {
            StartToMenu();
            CFPTPlayerManagerImpl players = Singleton<CFPTPlayerManagerImpl>.Instance;
            // 19 points stay below the threshold of 20, so the level stays 0 and no popup appears.
            // The 20th point raises the player to level 1 with 0 carried.
            players.AddPlayerExperience(19);
            Assert.Equal(0, players.Player.Level);
            Assert.Null(GameObject.Find("LevelUpPopUp"));

            players.AddPlayerExperience(1);
            Assert.Equal(new[] { 1f, 0f }, new[] { players.Player.Level, players.Player.Experience });
            Assert.NotNull(GameObject.Find("LevelUpPopUp"));

            // From level 1, 100 points raise exactly one level and leave 40, so the next threshold
            // is 60. Max health follows the level: 120 at level 2.
            players.AddPlayerExperience(100);
            Assert.Equal(new[] { 2f, 40f }, new[] { players.Player.Level, players.Player.Experience });
            Assert.Equal(120f, players.Player.MaxControllerData.Health);

            // At level 5 more experience raises nothing, so 5 acts as the cap.
            players.Player.Level = 5;
            players.AddPlayerExperience(1);
            Assert.Equal(5, players.Player.Level);
        }

        [Fact]
        public void ACardsTopLevelIsFoundByItsNumberAndALevelPastItsListHasNoSprite()
        {
            StartToMenu();
            CFPTCardData card = new CFPTCardData { Levels = new List<CFPTCardLevelData> { new CFPTCardLevelData { Level = 1 }, new CFPTCardLevelData { Level = 2 } } };
            // GetLevel finds the entry whose Level is 2, the second in the list, by its number
            // rather than by its index.
            Assert.Equal(2, card.GetLevel(2).Level);

            CFPTCardManagerImpl cards = Singleton<CFPTCardManagerImpl>.Instance;
            // Asking for level Levels.Count, one past the list's last index, must give null rather
            // than fail.
            Assert.Null(cards.GetCardSprite("fireball", cards.GetCardData("fireball").Levels.Count));
        }
    }
}
