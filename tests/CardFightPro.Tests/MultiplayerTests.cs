/*
 * Drives the multiplayer entry points from the menu and checks fees, scenes, log lines, and the
 * room state of the only client. Coins and Scene read live values, so each assert sees the state
 * after the last Run. The build index tells the menu (1), the search scene (3) and the match (2)
 * apart.
 */
using System.Linq;
using CardFightPro.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace CardFightPro.Tests
{
    /// <summary>
    /// The Photon stand-in holds one client, so no opponent ever joins: a room found by a random
    /// join, the join retries and a match between two players are not run here.
    /// </summary>
    public class MultiplayerTests : GameTest
    {
        static int Coins
        {
            get { return Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins; }
        }

        static int Scene
        {
            get { return SceneManager.GetActiveScene().buildIndex; }
        }

        /// <summary>A player past the tutorials in the menu, Arena1 (fee 10) chosen, with this config served.</summary>
        static void ToMenu(bool disableAI)
        {
            // WaitForOtherPlayersTime of 2 keeps the search short, and DisableAI decides whether a
            // timeout falls back to an AI opponent or returns to the menu with a refund.
            Serve("{\"Version\":\"2\",\"WaitForOtherPlayersTime\":2,\"DisableAI\":" + (disableAI ? "true" : "false") + "}");
            SkipTutorials();
            StartToMenu();
            PlayerPrefs.SetString("selectedArenaId", "Arena1");
        }

        [Fact]
        public void PlayPaysTheFeeMakesARoomWithThePlayerAndWithNoOpponentFallsBackToTheAI()
        {
            ToMenu(false);
            Run("send MainMenu Play", "wait 1.5");
            Assert.Equal(3, Scene);
            // The starting 200 coins less Arena1's fee of 10.
            Assert.Equal(190, Coins);
            Assert.True(PhotonNetwork.isMasterClient);
            CFPTPlayerController user = Object.FindObjectOfType<CFPTPlayerController>();
            Assert.Equal("Guest1", user.PlayerData.Nickname);
            Assert.Contains("Name [Text] \"Searching Oponent...\"", Game.Show("SearchOpponentPopUp"));
            Assert.True(Log.Count(l => l == "[Wwise] PostEvent UiMultiplayerSearching") >= 3);

            // Polls at most 20 half-second waits, about ten seconds, until the Bet view appears,
            // which marks that an opponent has been chosen.
            for (int i = 0; i < 20 && GameObject.Find("SearchOpponentPopUp/Bet") == null; i++)
            {
                Run("wait 0.5");
            }
            // The opponent's name is the first quoted text in the rendered line.
            string opponent = Game.Show("SearchOpponentPopUp/Opponent/Name").Split('"')[1];
            Assert.NotEqual("Searching Oponent...", opponent);
            Run("wait 6");
            Assert.Equal(2, Scene);
            // The fee stays paid when the AI takes over the match.
            Assert.Equal(190, Coins);
            Assert.Equal(opponent, Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetPlayerController(PlayerControllerId.Player02).PlayerData.Nickname);
        }

        [Fact]
        public void PlayMultiWithTooFewCoinsSaysSoAndTakesNothing()
        {
            ToMenu(false);
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins = 5;
            Run("send MainMenu PlayMulti", "wait 1");

            Assert.Contains("You don't have enough coins to pay the fee.", Game.Show("MainMenu/MessagePopUp"));
            Assert.Equal(5, Coins);
            Assert.Equal(1, Scene);
        }

        [Fact]
        public void CancelAndATimeOutWithTheAIDisabledGiveTheFeeBackAndReturnToTheMenu()
        {
            ToMenu(true);
            // Cancel during the search refunds the fee and goes back without logging that a room
            // was left.
            Run("send MainMenu PlayMulti", "wait 2", "send SearchOpponentPopUp Cancel", "wait 3");
            Assert.Equal(1, Scene);
            Assert.Equal(200, Coins);
            Assert.DoesNotContain("[CFPTGameMatchmaker] Leaving Room", Log);

            // Twelve seconds outlast the search; with the AI disabled it leaves the room, returns
            // to the menu and refunds the fee.
            Run("send MainMenu PlayMulti", "wait 12");
            Assert.Contains("[CFPTGameMatchmaker] Leaving Room", Log);
            Assert.Equal(1, Scene);
            Assert.Equal(200, Coins);
        }

        [Fact]
        public void TheJumpAndRunDemoSpawnsSixBoxesWhenItsRoomIsCreated()
        {
            StartToMenu();
            Run("load Demo2DJumpAndRun", "wait 2");

            Assert.True(PhotonNetwork.isMasterClient);
            // Counts only the boxes this client owns.
            Assert.Equal(6, Object.FindObjectsOfType<PhotonView>().Count(v => v.name == "Physics Box(Clone)" && v.isMine));
        }
    }
}
