/*
 * Plays the tutorial end to end with the GameTest script commands (send, drag, wait) and checks
 * the outcome in three places: the text tree printed by Game.Show, the active scene's build index,
 * and the player data saved as JSON in PlayerPrefs. The first test walks all four tutorials in
 * order and ends in multiplayer. The second checks that early taps are ignored, that a wrong card
 * repeats a step, and that progress is saved before the battle scene is left. The last two cover a
 * step's show delay and the state before any player is loaded.
 */
using System;
using System.Collections.Generic;
using CardFightPro.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace CardFightPro.Tests
{
    public class TutorialTests : GameTest
    {
        /// <summary>
        /// Reads back what was last written under the PlayerData key, so assertions see the
        /// persisted progress.
        /// </summary>
        static CFPTPlayerData Saved()
        {
            return JsonUtility.FromJson<CFPTPlayerData>(PlayerPrefs.GetString("PlayerData"));
        }

        /// <summary>
        /// The assertions expect 1 for the main menu, 2 for the tutorial battle and 3 after Play.
        /// </summary>
        static int Scene()
        {
            return SceneManager.GetActiveScene().buildIndex;
        }

        [Fact]
        public void ANewPlayerIsLedThroughBattleDeckUpgradeAndChestThenPlayGoesMultiplayer()
        {
            StartToMenu();
            Assert.Contains("T01Welcome [CFPTUIGameTutorialNarratorStep, Text] \"Welcome, apprentice! Tap to go on.\"", Game.Show("Tutorial01"));
            // Both taps must come in this order; the wait lets the battle scene load before the
            // scene check.
            Run("send Tutorial01/T01Welcome Tap", "send Tutorial01/T01PressBattle Tap", "wait 3");
            Assert.Equal(2, Scene());
            Assert.Equal(new[] { "Tutorial01" }, Saved().CompletedTutorials);
            Assert.Contains("Name [Text] \"Fireball\"", Game.Show("Hud/Player1/Hand/Card1"));

            // Card1 holds Fireball, and dropping it at 640,500 plays it for the current step.
            Run("send Tutorial02/T02Welcome Tap", "drag Hud/Player1/Hand/Card1 640 500", "wait 4", "send Tutorial02/T02AIPlayCard Tap");
            // The AI's reply is checked in the log, not in the HUD.
            Assert.Contains("[CFPTNetworkPlayerController] Playing outside card: poison -- Player02", Log);
            // Card0 finishes the battle, and after 8 seconds the menu is expected with Tutorial02
            // saved.
            Run("drag Hud/Player1/Hand/Card0 640 500", "wait 8");
            Assert.Equal(1, Scene());
            Assert.Equal(new[] { "Tutorial01", "Tutorial02" }, Saved().CompletedTutorials);

            // Each Tutorial03 step is tapped in turn, because a tap only advances the step that is
            // current.
            foreach (string step in new[] { "OpenDeck", "SelectMeteor", "UseMeteor", "ReplaceInterrupt", "FireballInfo", "Upgrade", "Upgraded" })
            {
                Run("send Tutorial03/T03" + step + " Tap");
            }
            CFPTPlayerData saved = Saved();
            // Meteor should end up in slot 5 of the first deck, fireball at level 1, and the deck
            // screen closed.
            Assert.Equal("meteor", saved.Inventory.OwnedDecks[0].Cards[5]);
            Assert.Equal(1, saved.Inventory.GetCard("fireball").Level);
            Assert.Null(GameObject.Find("MainMenu/Deck"));

            // Before the chest the arena reads Training Grounds; after Tutorial04 it reads Snow
            // Valley.
            Assert.Contains("Title [Text] \"Training Grounds\"", Game.Show("MainMenu/ArenaSelector"));
            Run("send Tutorial04/T04Chest Tap", "send Tutorial04/T04StartToOpen Tap", "send Tutorial04/T04OpenChest Tap");
            Assert.NotNull(GameObject.Find("MainMenu/OpenChest"));
            Assert.Equal(new[] { "Tutorial01", "Tutorial02", "Tutorial03", "Tutorial04" }, Saved().CompletedTutorials);
            Assert.Contains("Title [Text] \"Snow Valley\"", Game.Show("MainMenu/ArenaSelector"));

            Run("send MainMenu Play", "wait 2");
            Assert.Equal(3, Scene());
        }

        [Fact]
        public void TapsWaitForTheirStepAWrongCardRestartsTheStepAndTheCheckpointSavesTheTutorialBeforeItEnds()
        {
            List<string> finished = new List<string>();
            // Tags each finished step with the scene it finished in, so finishes in the battle
            // (index 2) can be told apart.
            Action<CFPTGameTutorialStep> record = s => finished.Add(s.Id + "@" + Scene());
            CFPTGameTutorialStep.OnFinished += record;
            StartToMenu();
            // Pressing battle before the welcome step is done is ignored, so the scene stays at 1.
            Run("send Tutorial01/T01PressBattle Tap", "wait 1");
            Assert.Equal(1, Scene());

            // Card2 is the wrong card, so after the wait the fireball step reports Repeat and is
            // back in Started.
            Run("send Tutorial01/T01Welcome Tap", "send Tutorial01/T01PressBattle Tap", "wait 3", "send Tutorial02/T02Welcome Tap", "drag Hud/Player1/Hand/Card2 640 500", "wait 7");
            CFPTGameTutorialStep step = GameObject.Find("Tutorial02/T02PlayFireball").GetComponent<CFPTGameTutorialStep>();
            Assert.Equal(CFPTTutorialStepResult.Repeat, step.Result);
            Assert.Equal(CFPTTutorialStepState.Started, step.State);

            Run("drag Hud/Player1/Hand/Card1 640 500", "wait 4", "send Tutorial02/T02AIPlayCard Tap", "drag Hud/Player1/Hand/Card0 640 500", "wait 2.5");
            Assert.Contains("A card leaves", Game.Show("Tutorial02/T02CardDestroyed"));
            // Tutorial02 is already saved while the card-destroyed step shows, before the battle
            // scene is left.
            Assert.Equal(new[] { "Tutorial01", "Tutorial02" }, Saved().CompletedTutorials);

            // The step that leaves the battle does not succeed before the main menu has loaded.
            Run("wait 6");
            // The event is static, so the handler must be removed or it would keep recording in
            // later tests.
            CFPTGameTutorialStep.OnFinished -= record;
            Assert.Equal(1, Scene());
            Assert.Contains("T02CardDestroyed@2", finished);
            Assert.DoesNotContain("T02BackToMenu@2", finished);
        }

        [Fact]
        public void AFailedStepWithAShowDelayIsShownAgainAfterTheDelay()
        {
            StartToMenu();
            CFPTGameTutorialStep step = GameObject.Find("Tutorial01/T01PressBattle").GetComponent<CFPTGameTutorialStep>();
            // Only half a second of delay, so each one-second wait is long enough for the step to
            // show.
            step.Data.DelayToShow = 0.5f;
            Run("send Tutorial01/T01Welcome Tap", "wait 1");
            Assert.True(step.IsShowed);

            // The second wait again outlasts the delay, so IsShowed proves the failed step was
            // shown again.
            step.Fail();
            Run("wait 1");
            Assert.True(step.IsShowed);
        }

        [Fact]
        public void BeforeAPlayerIsLoadedTutorialsCountAsNotDoneAndAnInstanceWithoutDataIsNull()
        {
            // Only the data manager exists and no player is loaded when Init runs.
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Managers/CFPTDataManager"));
            Singleton<CFPTTutorialManagerImpl>.Instance.Init();
            // The -1 default tells a missing key apart from the 0 that Init is expected to store.
            Assert.Equal(0, PlayerPrefs.GetInt("AllTutorialComplete", -1));
            Assert.Null(Singleton<CFPTTutorialProviderImpl>.Instance.GetInstance<CFPTGameTutorial, CFPTTutorialData>(null));
        }
    }
}
