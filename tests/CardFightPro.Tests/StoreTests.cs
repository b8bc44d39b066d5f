/*
 * Exercises the store and the screens built on it. It covers listing and buying items through the
 * confirm dialog, refusals for short currency or an owned character, and the effects of chests and
 * characters. It also covers the character selection screen with its portraits and turntable, the
 * name change, and the settings toggles. Some tests press UI buttons through Run, while others
 * call the store manager directly. Store and Player read the live singletons, and Saved reads the
 * persisted profile so asserts can tell saved state from memory.
 */
using System.Collections.Generic;
using System.Linq;
using CardFightPro.Host;
using UnityEngine;
using Xunit;

namespace CardFightPro.Tests
{
    public class StoreTests : GameTest
    {
        static CFPTPlayerData Saved()
        {
            return JsonUtility.FromJson<CFPTPlayerData>(PlayerPrefs.GetString("PlayerData"));
        }

        static CFPTStoreManagerImpl Store
        {
            get { return Singleton<CFPTStoreManagerImpl>.Instance; }
        }

        static CFPTPlayerData Player
        {
            get { return Singleton<CFPTPlayerManagerImpl>.Instance.Player; }
        }

        [Fact]
        public void StoreListsItsSectionsAndBuyingCoinsAsksThenPaysGemsAndAddsTheCoins()
        {
            StartToMenu();
            CFPTStoreItemData coins = Store.GetStoreItemData("coinsSmall");
            CFPTPlayerData before = Saved();
            string view = Run("send MainMenu ShowStore", "show MainMenu/Store");
            // The exact rendered layout of one entry: name, price, a gem icon, and the coin amount
            // with an x prefix.
            Assert.Contains("Name [Text] \"Pile of Coins\"\n      Price [Text] \"" + coins.Cost + "\"\n      HardCoin [Image]\n      Amount [Text] \"x" + coins.Amount + "\"", view);
            Assert.Contains("Name [Text] \"Common Chest\"", view);
            Assert.Contains("Name [Text] \"Assassin\"", view);
            // The character the player already owns is not offered.
            Assert.DoesNotContain("characterCatWizard", view);

            // Purchasing only asks first; nothing is paid until Confirm.
            Run("send MainMenu/Store/Coins/coinsSmall PurchaseItem");
            Assert.Contains("\"Are you sure you want to purchase Pile of Coins\"", Game.Show("MainMenu/MessagePopUp"));
            Run("send MainMenu/MessagePopUp Confirm");

            Assert.Null(GameObject.Find("MainMenu/MessagePopUp"));
            // The price comes off the gems, and the amount goes onto the soft coins.
            Assert.Equal(before.Economy.HardCoins - coins.Cost, Saved().Economy.HardCoins);
            Assert.Equal(before.Economy.SoftCoins + coins.Amount, Saved().Economy.SoftCoins);
        }

        [Fact]
        public void TooLittleCurrencyOrAnOwnedCharacterOnlyShowsAMessageThatAcceptCloses()
        {
            StartToMenu();
            // With both currencies at zero, every purchase below is refused before any charge.
            Player.Economy.HardCoins = 0;
            Player.Economy.SoftCoins = 0;

            Store.TryPurchaseItem(Store.GetStoreItemData("Arena1LegendaryChest"));
            // A gem-priced item names gems in its refusal, and the dialog offers a single Accept
            // button.
            Assert.Contains("\"You can't purchase Legendary Chest. You don't have enough gems\"\n  Accept [Button]", Game.Show("MainMenu/MessagePopUp"));
            Run("send MainMenu/MessagePopUp Accept");
            Assert.Null(GameObject.Find("MainMenu/MessagePopUp"));

            Store.TryPurchaseItem(Store.GetStoreItemData("Assassins"));
            Assert.Contains("You don't have enough coins", Game.Show("MainMenu/MessagePopUp"));
            // Ownership is checked too: the owned character is refused under its display name.
            Store.TryPurchaseItem(Store.GetStoreItemData("characterCatWizard"));
            Assert.Contains("\"Character Cat Wizard already Owned\"", Game.Show("MainMenu/MessagePopUp"));
            Run("send MainMenu/MessagePopUp Accept");

            // Nothing was spent, and the unaffordable character did not join the inventory.
            Assert.Equal(0, Player.Economy.HardCoins + Player.Economy.SoftCoins);
            Assert.DoesNotContain("Assassins", Player.Inventory.OwnedCharacters);
        }

        [Fact]
        public void ABoughtChestAndCharacterEachApplyTheirEffect()
        {
            StartToMenu();
            Run("send MainMenu ShowStore");
            int coins = Player.Economy.SoftCoins;
            float experience = Player.Experience;

            CFPTStoreItemData chest = Store.GetStoreItemData("Arena1CommonChest");
            // Calling PurchaseItem directly charges and applies the chest at once; soft coins end
            // above the old balance minus the price, so the loot paid some back.
            Store.PurchaseItem(chest);
            Assert.True(Player.Experience > experience);
            Assert.True(Player.Economy.SoftCoins > coins - chest.Cost);

            Store.PurchaseItem(Store.GetStoreItemData("Assassins"));
            // A bought character is added to the owned list, equipped at once, and dropped from
            // the store listing.
            Assert.Equal("Assassins", Saved().Setup.Character);
            Assert.Contains("Assassins", Saved().Inventory.OwnedCharacters);
            Assert.DoesNotContain("Assassins", Game.Show("MainMenu/Store"));
        }

        [Fact]
        public void CharacterSelectionShowsStatesAndInfoPurchasesThroughTheStoreEquipsAndTheTurntablePlaysOnTap()
        {
            StartToMenu();
            // Selecting Assassin's portrait fills the info panel with its biography and a value of
            // 150.
            Run("send MainMenu ShowCharacterSelection", "send MainMenu/CharacterSelection/Portraits/Assassins SelectPortrait");
            string view = Game.Show("MainMenu/CharacterSelection");
            Assert.Contains("Name [Text] \"Cat Wizard\"\n      Equipped", view);
            Assert.Contains("Name [Text] \"Assassin\"\n      Locked", view);
            Assert.Contains("Biography [Text] \"A silent killer", view);
            Assert.Contains("Value [Text] \"150\"", view);

            // Buys Assassin through the confirm dialog and then equips the Cat Wizard again.
            Run("send MainMenu/CharacterSelection/Info PurchaseCharacter", "send MainMenu/MessagePopUp Confirm",
                "send MainMenu/CharacterSelection/Portraits/characterCatWizard SelectPortrait",
                "send MainMenu/CharacterSelection/Info EquipCharacter", "wait 0.2");
            Assert.Equal("characterCatWizard", Saved().Setup.Character);
            Assert.Contains("Assassins", Saved().Inventory.OwnedCharacters);
            view = Game.Show("MainMenu/CharacterSelection");
            Assert.Contains("Name [Text] \"Cat Wizard\"\n      Equipped", view);
            // A character that is owned but not equipped shows as Unlocked.
            Assert.Contains("Name [Text] \"Assassin\"\n      Unlocked", view);

            // A tap on the turntable fires one of these animator triggers on the shown character.
            Run("send MainMenu/CharacterSelection/TurnTable Tap");
            Animator animator = GameObject.Find("MainMenu/CharacterSelection/TurnTable/Container/characterCatWizard(Clone)").GetComponent<Animator>();
            Assert.Contains(animator.Triggers.Last(), new[] { "win", "dead", "selfcast_2h_cast", "projectile_1h_cast" });
        }

        [Fact]
        public void PortraitsBuiltFromThePrefabFollowAPurchaseAndAnEquip()
        {
            StartToMenu();
            Run("send MainMenu ShowCharacterSelection");
            // The list with no portraits placed builds one per character from its prefab.
            CFPTUICharacterPortraitListController list = GameObject.Find("MainMenu/CharacterSelection/Portraits").GetComponent<CFPTUICharacterPortraitListController>();
            // The first placed portrait serves as the prefab, and the new parent object keeps the
            // built portraits apart from the placed ones.
            list.CharacterPortraitPrefab = list.Characters[0];
            list.CharacterPortraitContent = new GameObject("Built").transform;
            list.Characters = new List<CFPTUICharacterPortraitController>();
            list.Init(true);
            // Keyed by CharacterId; ToDictionary throws if two built portraits share an id.
            Dictionary<string, CFPTUICharacterPortraitController> built = list.CharacterPortraitContent.GetComponentsInChildren<CFPTUICharacterPortraitController>().ToDictionary(p => p.CharacterId);

            // Buying equips, so Assassins turns Equipped and the Cat Wizard falls back to
            // Unlocked.
            Store.PurchaseItem(Store.GetStoreItemData("Assassins"));
            Assert.True(built["Assassins"].EquippedStateGameObject.activeSelf);
            Assert.True(built["characterCatWizard"].UnlockedStateGameObject.activeSelf);

            // Equipping through the info panel flips both states back.
            Run("send MainMenu/CharacterSelection/Portraits/characterCatWizard SelectPortrait", "send MainMenu/CharacterSelection/Info EquipCharacter");
            Assert.True(built["characterCatWizard"].EquippedStateGameObject.activeSelf);
            Assert.True(built["Assassins"].UnlockedStateGameObject.activeSelf);
            Assert.False(built["Assassins"].EquippedStateGameObject.activeSelf);
        }

        [Fact]
        public void TheTurntableClosedWhileACharacterLoadsLoadsTheEquippedOneWhenShownAgain()
        {
            StartToMenu();
            Run("send MainMenu ShowCharacterSelection", "wait 0.2");
            CFPTUICharacterTurnTableController table = GameObject.Find("MainMenu/CharacterSelection/TurnTable").GetComponent<CFPTUICharacterTurnTableController>();
            // Starts a character load and then closes the screen before the load can finish.
            table.ChangeCharacterTo("Assassins");
            Run("send MainMenu/CharacterSelection Close", "send MainMenu ShowCharacterSelection", "wait 0.2");

            // On showing again, the pending change is dropped and the equipped Cat Wizard is
            // loaded instead of Assassins.
            Assert.False(table.IsChangingCharacter);
            Assert.NotNull(GameObject.Find("MainMenu/CharacterSelection/TurnTable/Container/characterCatWizard(Clone)"));
        }

        [Fact]
        public void APlayerOwningNoCharacterHasEveryCharacterNotOwned()
        {
            StartToMenu();
            Player.Inventory.OwnedCharacters.Clear();
            // With an empty owned list, every character id from the data manager comes back, in
            // the same order.
            Assert.Equal(Singleton<CFPTDataManagerImpl>.Instance.GetCharacters().ConvertAll(c => c.Id), Singleton<CFPTCharacterManagerImpl>.Instance.GetNotOwnedCharacters());
        }

        [Fact]
        public void ChangeNameShowsTheNicknameIgnoresAnEmptyNameAndSavesANewOne()
        {
            StartToMenu();
            string nickname = Player.Nickname;
            Run("send MainMenu ShowChangeName");
            // The input field starts filled with the current nickname.
            Assert.Contains("input=\"" + nickname + "\"", Game.Show("MainMenu/ChangeName"));

            // The first send passes no text, so Accept keeps the dialog open and saves nothing.
            Run("send MainMenu/ChangeName/Name SetTextWithoutNotify", "send MainMenu/ChangeName Accept");
            Assert.NotNull(GameObject.Find("MainMenu/ChangeName"));
            Assert.Equal(nickname, Saved().Nickname);

            // The words after the method name are its argument, here the new nickname.
            Run("send MainMenu/ChangeName/Name SetTextWithoutNotify Sir Whiskers", "send MainMenu/ChangeName Accept");
            Assert.Null(GameObject.Find("MainMenu/ChangeName"));
            Assert.Equal("Sir Whiskers", Saved().Nickname);
            Assert.Contains("Nickname [Text] \"Sir Whiskers\"", Game.Show("MainMenu/PlayerInfo"));
        }

        [Fact]
        public void SettingsTogglesMuteAndUnmuteAndAreSavedInTheProfile()
        {
            StartToMenu();
            // Each toggle is set off without firing its event, and then the matching settings
            // handler runs, which posts the mute event and stores the value.
            Run("send MainMenu ShowSettings", "send MainMenu/Settings/Music SetIsOnWithoutNotify false", "send MainMenu/Settings ToggleMusic",
                "send MainMenu/Settings/Fx SetIsOnWithoutNotify false", "send MainMenu/Settings ToggleFx");
            Assert.Contains("[Wwise] PostEvent SettingMusicMuteOn", Log);
            Assert.Contains("[Wwise] PostEvent SettingFxMuteOn", Log);
            Assert.False(Saved().SettingsData.Music || Saved().SettingsData.Fx);

            Run("send MainMenu/Settings/Music SetIsOnWithoutNotify true", "send MainMenu/Settings ToggleMusic");
            Assert.Equal("[Wwise] PostEvent SettingMusicMuteOff", Log.Last(l => l.StartsWith("[Wwise]")));

            // A fresh start shows the saved choices: music back on, effects still off.
            StartToMenu();
            Assert.Contains("Music [Toggle] on\n  Fx [Toggle] off", Run("send MainMenu ShowSettings", "show MainMenu/Settings"));
        }
    }
}
