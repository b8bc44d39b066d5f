/*
 * Exercises the chest manager's loot rules directly, without the UI. One test rolls a hand-built
 * chest two hundred times and checks which cards come out, how many, and how often. The other
 * applies single card items to the player's inventory and economy. Small static builders create
 * the configuration objects, so each test can state its chest inline. Both tests start the game to
 * the menu first, so that the manager singletons and the player profile exist.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace CardFightPro.Tests
{
    public class ChestLootTests : GameTest
    {
        static CFPTChestRange Range(float min, float max)
        {
            return new CFPTChestRange { Min = min, Max = max };
        }

        /// <summary>
        /// Builds a rarity entry whose same-card share is fixed at exactly the given value, while
        /// its different-cards share runs from differentMin up to 1.
        /// </summary>
        static CFPTChestCardRarityConfiguration Rarity(CFPTCardRarity rarity, float same, float differentMin)
        {
            return new CFPTChestCardRarityConfiguration { CardRarity = rarity, SameCardsRange = Range(same, same), DifferentCardsRange = Range(differentMin, 1) };
        }

        static CFPTChestCardProbability Card(string id, float weight)
        {
            return new CFPTChestCardProbability { CardId = id, CardWeight = weight };
        }

        static CFPTChestItem Item(string id, int amount)
        {
            // Every item built here is a card item, and amount is the number of copies the chest
            // grants.
            return new CFPTChestItem { ChestItemType = CFPTChestItemType.Card, Id = id, amount = amount };
        }

        [Fact]
        public void CardsComeOnlyFromConfiguredRaritiesWithinTheBudgetAndByWeight()
        {
            StartToMenu();
            CFPTChestManagerImpl chests = Singleton<CFPTChestManagerImpl>.Instance;
            // Epic rolls its own distinct card first; Common shares the rest of the 3-card budget;
            // the unconfigured Rare and the zero-weight Epic never come.
            CFPTChestData chest = new CFPTChestData { Id = "rules", CardsNumRange = Range(3, 3),
                CardsRarityConfiguration = { Rarity(CFPTCardRarity.Epic, 1, 1), Rarity(CFPTCardRarity.Common, 2, 0) },
                CardsProbability = { Card("lighningBolt", 5), Card("interrupt", 0), Card("fireball", 9), Card("addMana", 1), Card("poison", 50) } };
            int fireballs = 0;
            // Rolls many times because the common pick is random, so two hundred rolls make the
            // weight check below stable.
            for (int i = 0; i < 200; i++)
            {
                List<CFPTChestItem> loot = chests.GetChestLoot(chest);
                Assert.Equal(2, loot.Count);
                Assert.Equal("lighningBolt", loot[0].Id);
                Assert.Equal(1, loot[0].amount);
                Assert.Contains(loot[1].Id, new[] { "fireball", "addMana" });
                Assert.Equal(2, loot[1].amount);
                fireballs += loot[1].Id == "fireball" ? 1 : 0;
            }
            // fireball weighs 9 against addMana's 1, so about 180 of 200 rolls should pick it. The
            // range allows for chance, and its upper end of 199 also requires addMana to appear at
            // least once.
            Assert.InRange(fireballs, 160, 199);
        }

        [Fact]
        public void DuplicatesBecomeCardExperienceNewCardsJoinTheInventoryAndCardsAtTheLevelLimitBecomeCoins()
        {
            StartToMenu();
            CFPTChestManagerImpl chests = Singleton<CFPTChestManagerImpl>.Instance;
            CFPTPlayerInventoryData inventory = Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory;
            inventory.GetCard("goblin").Level = 4;
            inventory.GetCard("archer").Level = 3;
            inventory.GetCard("interrupt").Level = 2;
            int coins = Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins;

            // archer already sits at level 3 and dragon was given no level. Both turn into card
            // experience, and neither pays any coins.
            chests.ApplyChestItem(Item("archer", 2));
            chests.ApplyChestItem(Item("dragon", 3));
            Assert.Equal(4, inventory.GetCard("archer").Experience);
            Assert.Equal(3, inventory.GetCard("dragon").Experience);
            Assert.Equal(coins, Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins);

            CFPTChestItem common = Item("goblin", 2);
            CFPTChestItem epic = Item("interrupt", 3);
            chests.ApplyChestItem(common);
            chests.ApplyChestItem(epic);
            // The coins are written back onto the item itself: 10 for two goblins is 5 a copy, and
            // 45 for three interrupts is 15 a copy.
            Assert.Equal(10, common.coins);
            Assert.Equal(45, epic.coins);
            Assert.Equal(4, inventory.GetCard("goblin").Experience);
            // Reads the saved profile rather than memory, so this also proves that the 10 + 45 =
            // 55 coins were persisted.
            Assert.Equal(coins + 55, JsonUtility.FromJson<CFPTPlayerData>(PlayerPrefs.GetString("PlayerData")).Economy.SoftCoins);
        }
    }
}
