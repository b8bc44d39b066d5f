/*
 * Drives whole battles through the game's own scenes and checks fees, rewards, card play, mana,
 * damage, HUD views and the AI. Each test reaches a running match through EnterBattle, or stays at
 * the menu for fee checks, then acts through the GameTest helpers: Run for scripted sends, drags,
 * swipes, holds, keys and waits, Game.Wait to advance time, Game.Show to dump a UI subtree as
 * text, and Log to read what the game wrote. Mode, User, AI and Coins look everything up again
 * through the singletons on each read, so they follow the scene after a restart or a return to the
 * menu. The assertions treat build index 1 as the menu scene and 2 as the battle.
 */
using System.Collections.Generic;
using System.Linq;
using CardFightPro.Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace CardFightPro.Tests
{
    public class BattleTests : GameTest
    {
        /// <summary>
        /// Null until a battle's game mode exists, which is why the wait loop in EnterBattle checks
        /// it before reading IsStarted.
        /// </summary>
        static CFPTGameMode Mode
        {
            get { return Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode; }
        }

        static CFPTPlayerController User
        {
            get { return Mode.GetPlayerController(PlayerControllerId.Player01); }
        }

        /// <summary>
        /// A hard cast: if Player02's controller were not an AI controller, this would throw
        /// InvalidCastException rather than give null.
        /// </summary>
        static CFPTAIPlayerController AI
        {
            get { return (CFPTAIPlayerController)Mode.GetPlayerController(PlayerControllerId.Player02); }
        }

        /// <summary>
        /// The in-memory balance; tests compare it with what the menu's PlayerInfo panel shows.
        /// </summary>
        static int Coins
        {
            get { return Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins; }
        }

        /// <summary>
        /// From the menu's Play into a started match, the AI paused as the tutorial pauses it. The
        /// store is visited first, so that coming back re-initialises the kept store manager.
        /// </summary>
        static void EnterBattle(string arenaId = "beginer", bool pauseAI = true)
        {
            SkipTutorials();
            StartToMenu();
            Run("send MainMenu ShowStore", "send MainMenu/Store Close");
            PlayerPrefs.SetString("selectedArenaId", arenaId);
            Run("send MainMenu PlaySingle");
            // Polls up to 100 times at 0.1 s, giving the battle ten seconds of game time to load
            // scene 2 and start its mode. The && short-circuit keeps IsStarted from being read
            // while Mode is still null.
            for (int i = 0; i < 100 && !(SceneManager.GetActiveScene().buildIndex == 2 && Mode != null && Mode.IsStarted); i++)
            {
                Game.Wait(0.1f);
            }
            // Fails here, rather than at some later step, when the loop ran out before the match
            // started.
            Assert.True(Mode.IsStarted);
            // Activate(false) leaves the AI idle, so with the default pauseAI the opponent plays
            // nothing unless a test calls Activate(true) itself.
            AI.AIController.Activate(!pauseAI);
        }

        [Fact]
        public void PlaySinglePaysTheFeeADraggedHandCardIsPlayedAndAWinPaysTheArenaReward()
        {
            EnterBattle("Arena1");
            // Arena1's fee is expected to leave 190 coins, and the final checks add the win reward
            // to this same figure.
            Assert.Equal(190, Coins);
            string hud = Game.Show("Hud");
            Assert.Contains("Value [Text] \"" + User.Data.CurrentData.Health + "\"", hud);
            // The opponent's name is either letters only or Guest followed by digits.
            Assert.Matches("^[A-Za-z]+$|^Guest[0-9]+$", AI.PlayerData.Nickname);
            // A range rather than an exact value: the AI is expected to start with between 4 and 5
            // mana.
            Assert.InRange(AI.Data.CurrentData.Mana, 4f, 5f);

            CFPTGameCard card = User.Hand[0];
            float mana = User.Data.CurrentData.Mana;
            // Dropping the first hand card at height 100 must leave it unplayed, in state None.
            // The same drag to height 600 plays it, which the log line and the mana drop confirm.
            Run("drag Hud/Player1/Hand/Card0 640 100");
            Assert.Equal(CFPTGameCardState.None, card.State);
            Run("drag Hud/Player1/Hand/Card0 640 600");
            Assert.Contains("[CFPTNetworkPlayerController] PlayingCard: " + card.CardId + " -- Player01", Log);
            // Mana must fall by the card's cost, with 0.1 allowed for regeneration between the
            // drop and the check.
            Assert.InRange(User.Data.CurrentData.Mana, mana - card.LevelData.Cost, mana - card.LevelData.Cost + 0.1f);

            Run("key W", "wait 6");
            Assert.Contains(Log, l => l.Contains("PlayMusicWin"));
            Assert.DoesNotContain(Log, l => l.Contains("PlayMusicLose"));
            string reward = Game.Show("Hud/WinPopUp/Reward/Coins");
            // Game.Show prints a text in the form Coins [Text] "25", so splitting on quote marks
            // puts the number at index 1.
            int won = int.Parse(reward.Split('"')[1]);
            Assert.Equal(25, won);
            Run("send Hud/WinPopUp Continue", "wait 3");
            // Continue returns to the menu and adds the reward: 190 + 25 = 215, both in the
            // economy and in PlayerInfo's Coins text.
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(190 + won, Coins);
            Assert.Contains("Coins [Text] \"" + (190 + won) + "\"", Game.Show("MainMenu/PlayerInfo"));
        }

        [Fact]
        public void PlaySingleWithFewerCoinsThanTheFeeShowsTheMessageTakesNothingAndStaysInTheMenu()
        {
            SkipTutorials();
            StartToMenu();
            // Five coins are below Arena1's fee, so the balance must stay at 5 and the menu scene
            // must stay active.
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.SoftCoins = 5;
            PlayerPrefs.SetString("selectedArenaId", "Arena1");
            Run("send MainMenu PlaySingle", "wait 2");
            Assert.Equal(5, Coins);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            Assert.Contains("You don't have enough coins to pay the fee.", Game.Show("MainMenu/MessagePopUp"));
        }

        [Fact]
        public void ASwipeDownOverAHandCardDiscardsItAndOneAwayFromEveryCardDiscardsNone()
        {
            EnterBattle();
            CFPTGameCard card = User.Hand[0];
            CFPTGameCard next = User.DrawPile[0];
            // Uses the card's own screen x, so the swipe from height 100 down to 20 starts over
            // Card0.
            float x = GameObject.Find("Hud/Player1/Hand/Card0").transform.position.x;
            Run("swipe " + x + " 100 " + x + " 20");
            // The swiped card leaves the hand, and the draw pile's first card takes its place at
            // index 0.
            Assert.DoesNotContain(card, User.Hand);
            Assert.Same(next, User.Hand[0]);

            // A copy, since Hand is the live list and the next swipe could change it under the
            // comparison.
            List<CFPTGameCard> hand = new List<CFPTGameCard>(User.Hand);
            // A swipe at x 1260 is expected to cross no card. Assert.Equal compares the two lists
            // element by element, in order.
            Run("swipe 1260 100 1260 20");
            Assert.Equal(hand, User.Hand);
        }

        [Fact]
        public void ShrinkingTheHandByTwoTakesTwoSlotsOffItAndGrowingItDrawsThemAgain()
        {
            EnterBattle();
            int size = User.Hand.Count;
            // Shrinking must shorten both the controller's Hand and the data's Hand.Cards. Growing
            // back by two must fill the new slots with cards, not null.
            User.ChangeHandSize(size - 2);
            Assert.Equal(size - 2, User.Hand.Count);
            Assert.Equal(size - 2, User.Data.Hand.Cards.Count);

            User.ChangeHandSize(size);
            Assert.Equal(size, User.Hand.Count);
            Assert.DoesNotContain(null, User.Hand);
        }

        [Fact]
        public void ALongPressShowsTheCardsDetailsFromItsTableAndADragHidesThem()
        {
            EnterBattle();
            CFPTGameCard card = User.Hand[1];
            // Holding Card1 opens only its own Details; Card0's must stay absent.
            Run("hold Hud/Player1/Hand/Card1");
            // Cards whose short details show deploy time display DeployTime, and the rest display
            // Health. The expected text is taken from the card's level data.
            bool spell = card.CardData.ShortDetailsData.ShowDeployTime;
            string value = spell ? card.LevelData.DeployTime.ToString() : card.LevelData.Health.ToString();
            Assert.Contains("Value [Text] \"" + value + "\"", Game.Show("Hud/Player1/Hand/Card1/Details/" + (spell ? "DeployTime" : "Health")));
            Assert.Null(GameObject.Find("Hud/Player1/Hand/Card0/Details"));

            // Starting a drag on another card must close the open details.
            Run("drag Hud/Player1/Hand/Card2 640 100");
            Assert.Null(GameObject.Find("Hud/Player1/Hand/Card1/Details"));
        }

        [Fact]
        public void ShortDetailsShowACreaturesMoveSpeedUnderItsSpeedFlag()
        {
            EnterBattle();
            // The details controller is built here with nothing but a Speed counter and its Text,
            // and the goblin id is set before Init(true).
            CFPTUICardShortDetailsController details = new GameObject("Details").AddComponent<CFPTUICardShortDetailsController>();
            details.Speed = new GameObject("Speed").AddComponent<CFPTUIStaticCounterController>();
            details.Speed.CounterText = details.Speed.gameObject.AddComponent<Text>();
            details.CardId = "goblin";
            details.Init(true);
            CFPTCreatureData goblin = Singleton<CFPTCreatureManagerImpl>.Instance.GetCardCreatureData("goblin");
            // The counter text gets the goblin's MoveSpeed from the creature manager, yet the
            // Speed object ends inactive, so the value is written while the counter stays hidden.
            Assert.Equal(goblin.MoveSpeed.ToString(), details.Speed.CounterText.text);
            Assert.False(details.Speed.gameObject.activeSelf);
        }

        [Fact]
        public void APlayedCardsSlotFadesInItsNameInTheNamesOwnColour()
        {
            EnterBattle();
            List<CFPTUIActionController> slots = GameObject.Find("Hud/Player1").GetComponent<CFPTUIPlayerController>().ActionsControllerV1.Actions;
            // Every slot's name is turned red first, so the check below can tell whether the fade
            // keeps that colour and changes only the alpha.
            slots.ForEach(s => s.CardName.color = Color.red);
            User.PlayOutsideCard("fireball");
            Game.Wait(0.2f);
            // Exactly one slot must be activated by the fireball. After 0.2 s its name keeps red
            // 1,0,0, and only the alpha is part way, between 0.1 and 0.9.
            Color name = slots.Single(s => s.IsActivated).CardName.color;
            Assert.Equal(new[] { 1f, 0f, 0f }, new[] { name.r, name.g, name.b });
            Assert.InRange(name.a, 0.1f, 0.9f);
        }

        [Fact]
        public void ABuffCardShowsInAStateSlotFoundInTheSceneWhenTheListIsEmpty()
        {
            EnterBattle();
            // The slot exists in the scene but is not put in CharacterStates. Init on the empty
            // list is expected to find it there, and the addMana card must show in it within 2 s.
            CFPTUICharacterStateController slot = new GameObject("State").AddComponent<CFPTUICharacterStateController>();
            CFPTUICharacterStatesController states = new GameObject("States").AddComponent<CFPTUICharacterStatesController>();
            states.CharacterStates = new List<CFPTUICharacterStateController>();
            states.PlayerController = User;
            states.Init();
            User.PlayOutsideCard("addMana");
            Game.Wait(2f);
            Assert.True(slot.IsActivated);
            Assert.Equal("addMana", slot.GameCard.CardId);
        }

        [Fact]
        public void HudPanelsInitialisedWithNoPlayerUpdateWithoutFailing()
        {
            // Each panel gets only its Text and no player controller before Init. One 0.1 s tick
            // must log no exception, and the armor text must read 0 / 0.
            CFPTUIArmorController armor = new GameObject("Armor").AddComponent<CFPTUIArmorController>();
            armor.ArmorIndicator = armor.gameObject.AddComponent<Text>();
            CFPTUIManaController mana = new GameObject("Mana").AddComponent<CFPTUIManaController>();
            mana.RegenCounter = mana.gameObject.AddComponent<Text>();
            CFPTUIHealthController health = new GameObject("Health").AddComponent<CFPTUIHealthController>();
            health.Counter = health.gameObject.AddComponent<Text>();
            armor.Init();
            mana.Init();
            health.Init();
            Game.Wait(0.1f);
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
            Assert.Equal("0 / 0", armor.ArmorIndicator.text);
        }

        [Fact]
        public void ACardHealthViewsBackBarTrailsItsHealthBarDownAndSnapsUp()
        {
            // The bar starts at 0.5 and its back at 1. After 0.5 s the back must have moved down
            // without reaching the bar, landing between 0.6 and 0.95. Once the bar rises to 0.95,
            // at or above the back, the back must jump to exactly 0.95 within 0.1 s.
            CFPTUICardHealthController view = new GameObject("CardHealth").AddComponent<CFPTUICardHealthController>();
            view.HealthBarImage = new GameObject("Bar").AddComponent<Image>();
            view.HealthBarBackImage = new GameObject("Back").AddComponent<Image>();
            view.HealthBarImage.fillAmount = 0.5f;
            view.HealthBarBackImage.fillAmount = 1f;
            view.Init();
            Game.Wait(0.5f);
            Assert.InRange(view.HealthBarBackImage.fillAmount, 0.6f, 0.95f);
            view.HealthBarImage.fillAmount = 0.95f;
            Game.Wait(0.1f);
            Assert.Equal(0.95f, view.HealthBarBackImage.fillAmount);
        }

        [Fact]
        public void PauseRestartReloadsTheBattleAndGoToMainMenuLeavesIt()
        {
            EnterBattle();
            // Restart after ten seconds of play must reload the battle scene, and the count-down
            // clock must read above 170 after the 4 s reload. GoToMainMenu then leaves for scene
            // 1.
            Run("wait 10", "send Hud ShowPause", "send Hud/PausePopUp Restart", "wait 4");
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
            Assert.True(Singleton<CFPTGameTimeManagerImpl>.Instance.CurrentGameTime > 170f);

            Run("send Hud ShowPause", "send Hud/PausePopUp GoToMainMenu", "wait 3");
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void RestartTappedTwiceStepsTheLoadingOnceATick()
        {
            EnterBattle();
            Run("send Hud ShowPause", "send Hud/PausePopUp Restart", "send Hud/PausePopUp Restart", "wait 0.35");
            // One step a 0.3 s tick: Preload at the second tap, Load after one tick.
            Assert.Equal(CFPTLoadingManager.SceneState.Load, Singleton<CFPTLoadingManager>.Instance.sceneState);
        }

        [Fact]
        public void ThePinchMessageReachesTheInputManagersHandler()
        {
            EnterBattle();
            // SendMessage calls OnPinch on the InputManager object's components and passes the
            // gesture. The handler's log line shows that the call was reached.
            InputManager.Instance.gameObject.SendMessage("OnPinch", new PinchGesture());
            Assert.Contains("PINCH......", Log);
        }

        [Fact]
        public void ACardEffectIsACopyOfItsResourceNotOfAnEffectInPlay()
        {
            EnterBattle();
            // CreateCardEffect is expected to return an effect that is not tied to any card yet,
            // so its GameCard is null.
            CFPTGameCardEffect effect = Singleton<CFPTCardManagerImpl>.Instance.CreateCardEffect("fireball");
            Assert.True(effect.GameCard == null);
        }

        [Fact]
        public void PlayingACardPaysItsCostAndManaRegeneratesUpToItsMaximum()
        {
            EnterBattle();
            // The first card the current mana can pay for, so the play cannot fail for lack of
            // mana. First throws if no card is affordable.
            CFPTGameCard card = User.Hand.First(c => c.LevelData.Cost <= User.Data.CurrentData.Mana);
            float mana = User.Data.CurrentData.Mana;
            User.PlayCard(card.CardId);
            // The drop is the cost times ManaCostMultiplier. For example, a cost of 3 with a
            // multiplier of 1 takes 8 mana down to 5.
            Assert.Equal(mana - card.LevelData.Cost * User.Data.CurrentData.ManaCostMultiplier, User.Data.CurrentData.Mana);

            mana = User.Data.CurrentData.Mana;
            Game.Wait(2f);
            // Two seconds add 2 × ManaRegenRate, compared to one decimal place. Thirty more
            // seconds must leave mana exactly at MaxData.Mana, not above it.
            Assert.Equal(mana + 2f * User.Data.CurrentData.ManaRegenRate, User.Data.CurrentData.Mana, 1);
            Game.Wait(30f);
            Assert.Equal(User.Data.MaxData.Mana, User.Data.CurrentData.Mana);
        }

        [Fact]
        public void APlayThatCannotBeMadeLeavesTheCardInPlayAlone()
        {
            EnterBattle();
            // Mana is filled so that the first play succeeds. The later calls, by id, by index 9,
            // and by index 1 while stunned, must all leave that first card Played.
            User.Data.CurrentData.Mana = User.Data.MaxData.Mana;
            CFPTGameCard card = User.Hand[0];
            User.PlayCard(card.CardId);
            User.PlayCard("goblin");
            User.PlayCardByIndex(9);
            User.Stun(true);
            User.PlayCardByIndex(1);
            Assert.Equal(CFPTGameCardState.Played, card.State);
        }

        [Fact]
        public void DamageIsAbsorbedFirstThenArmorTakesItsPartAndACoveredHitLeavesHealth()
        {
            EnterBattle();
            // ai is the live config, so setting its fields changes how the AI takes damage.
            CFPTPlayerControllerConfigData ai = AI.Data.CurrentData;
            float health = ai.Health;
            ai.DamageAbsortion = 0.5f;
            ai.Armor = 3f;

            // With absorption 0.5 and armor 3, a hit of 10 is halved to 5 and armor takes 3,
            // leaving 2. With false, the 10 halves to 5 and all of it reaches health, 7 down in
            // total. A hit of 6 halves to 3, which the armor covers fully, so health stays 7 down.
            AI.ApplyDamage(null, 10f);
            Assert.Equal(health - 2f, ai.Health);
            AI.ApplyDamage(null, 10f, false);
            Assert.Equal(health - 7f, ai.Health);
            AI.ApplyDamage(null, 6f);
            Assert.Equal(health - 7f, ai.Health);
        }

        [Fact]
        public void AShieldCardGoesThroughItsLifeAndItsArmorIsRestoredWhenItEnds()
        {
            EnterBattle();
            User.Data.CurrentData.Mana = User.Data.MaxData.Mana;
            // The shield is Played at once and Deployed with 4 armor after 2 s. After 6 s more it
            // is destroyed, and the armor is back at 0.
            User.PlayOutsideCard("magicShield");
            CFPTGameCard shield = User.GetCardsByState(CFPTGameCardState.Played).Single();
            Assert.Equal(CFPTGameCardState.Played, shield.State);

            Game.Wait(2f);
            Assert.Equal(CFPTGameCardState.Deployed, shield.State);
            Assert.Equal(4f, User.Data.CurrentData.Armor);
            Game.Wait(6f);
            Assert.Contains("[CFPTGameCard] Destroying Card: magicShield", Log);
            Assert.Equal(0f, User.Data.CurrentData.Armor);
        }

        [Fact]
        public void AShieldStartedTwiceTakesBackAllItsArmorWhenItEnds()
        {
            EnterBattle();
            User.Data.CurrentData.Mana = User.Data.MaxData.Mana;
            User.PlayOutsideCard("magicShield");
            Game.Wait(2f);
            // Starting the deployed shield's action a second time adds another 4 armor, 8 in
            // total. When it ends, all 8 must be taken back, not just one start's worth.
            Mode.ActionManager.ActiveActionsPool[PlayerControllerId.Player01].Single(a => a.GameCard.CardId == "magicShield").StartAction();
            Assert.Equal(8f, User.Data.CurrentData.Armor);
            Game.Wait(6f);
            Assert.Equal(0f, User.Data.CurrentData.Armor);
        }

        [Fact]
        public void AnActionIsRemovedFromItsOwnCardAndOneWithoutAPrefabIsNotAdded()
        {
            EnterBattle();
            CFPTActionManagerImpl actions = Mode.ActionManager;
            // Two actions with the same id are added for two different cards, and the last two
            // pool entries are taken to be theirs.
            actions.AddAction("damageOnDeploy", User.Hand[0], PlayerControllerId.Player01);
            actions.AddAction("damageOnDeploy", User.Hand[1], PlayerControllerId.Player01);
            List<CFPTGameAction> pool = actions.ActiveActionsPool[PlayerControllerId.Player01];
            CFPTGameAction first = pool[pool.Count - 2], second = pool[pool.Count - 1];
            // Removing the second must remove that very action, leaving the first as the pool's
            // last entry and still activated.
            actions.RemoveAction(second);
            Assert.Equal(new[] { first }, pool.Skip(pool.Count - 1));
            Assert.True(first.IsActivated);

            // The resource path of this action holds no prefab, so adding it must leave the pool's
            // tail unchanged.
            Singleton<CFPTDataManagerImpl>.Instance.ActionsDB.Actions.Add(new CFPTActionData { Id = "lost", GameActionResourcePath = "CardFighter/Actions/Lost" });
            actions.AddAction("lost", User.Hand[0], PlayerControllerId.Player01);
            Assert.Equal(new[] { first }, pool.Skip(pool.Count - 1));
        }

        [Fact]
        public void SpellsAndCreaturesTargetTheBigGuyBeforeOtherCreatures()
        {
            EnterBattle();
            // AI mana is filled so that both creatures can be played. The 4 s waits let each one
            // reach the field, where the creature manager must count two.
            AI.Data.CurrentData.Mana = AI.Data.MaxData.Mana;
            AI.PlayOutsideCard("goblin");
            Game.Wait(4f);
            AI.PlayOutsideCard("bigGuy");
            Game.Wait(4f);
            Assert.Equal(2, Singleton<CFPTCreatureManagerImpl>.Instance.GetPlayerCreatures(PlayerControllerId.Player02).Count);

            User.Data.CurrentData.Mana = User.Data.MaxData.Mana;
            User.PlayOutsideCard("fireball");
            // The fireball's target, read while the card is Played, must be the big guy rather
            // than the goblin that was played first.
            GameObject target = User.GetCardsByState(CFPTGameCardState.Played).Single().GetTargetGO();
            Assert.Equal("bigGuy", target.GetComponent<CFPTGameCreature>().CardId);
        }

        [Fact]
        public void ASpellFliesAtATargetWithoutPivotsAndAPivotWithoutAnObjectIsSkipped()
        {
            EnterBattle();
            // With the AI character's pivot config removed, the fireball must still fly, log no
            // exception and lower the AI's health.
            Object.DestroyImmediate(AI.CurrentGameCharacter.GetComponent<CFPTActorPivotConfig>());
            float health = AI.Data.CurrentData.Health;
            User.Data.CurrentData.Mana = User.Data.MaxData.Mana;
            User.PlayOutsideCard("fireball");
            Game.Wait(4f);
            Assert.DoesNotContain(Log, l => l.StartsWith("Exception"));
            Assert.True(AI.Data.CurrentData.Health < health);

            CFPTActorPivotConfig pivots = User.CurrentGameCharacter.GetComponent<CFPTActorPivotConfig>();
            // An entry with no PivotGO is put first. Looking up the object of Pivots[2] must still
            // return that entry, so the empty one is passed over.
            pivots.Pivots.Insert(0, new CFPTActorPivotData());
            Assert.Same(pivots.Pivots[2], pivots.GetPivotDataByGO(pivots.Pivots[2].PivotGO));
        }

        [Fact]
        public void AnInterruptEndsASpellsAnimationWaitAndPassesAnEffectWithoutAPlayer()
        {
            EnterBattle();
            // An old-style effect with no player is placed in the scene, and the interrupt below
            // must pass over it.
            new GameObject("EffectOld").AddComponent<CFPTGameCardEffectOld>();
            // With a 3 s animation, the fireball is still Predeployed at 2.2 s, inside its
            // animation wait. The interrupt must end that wait, logging the Interrupt phase and
            // never AnimationFinished.
            Singleton<CFPTDataManagerImpl>.Instance.GetCard("fireball").AnimationTime = 3f;
            User.Data.CurrentData.Mana = User.Data.MaxData.Mana;
            User.PlayOutsideCard("fireball");
            Game.Wait(2.2f);
            Assert.Single(User.GetCardsByState(CFPTGameCardState.Predeployed));
            User.InterruptAllCards();
            Game.Wait(4f);
            Assert.Contains("[CFPTGameCardEffect] Changing to phase: Interrupt", Log);
            Assert.DoesNotContain("[CFPTGameCardEffect] Changing to phase: AnimationFinished", Log);
        }

        [Fact]
        public void TheAIReadsItsStateFromThePlayersAndPlaysNothingWithoutMana()
        {
            EnterBattle(pauseAI: false);
            // With no mana and no regeneration, the running AI must log no play. Its PlayingCard
            // lines end with -- Player02, in the format the first test checks.
            AI.Data.CurrentData.Mana = 0f;
            AI.Data.CurrentData.ManaRegenRate = 0f;
            int seen = Log.Count;
            Game.Wait(3f);
            Assert.DoesNotContain(Log.Skip(seen), l => l.EndsWith("-- Player02"));

            // The AI's game-state data must mirror the live players: its own mana, the very same
            // hand list, its selected deck's cards, and the opponent's health.
            CFPTAIGameStateData state = AI.AIController.GameStateController.Data;
            Assert.Equal(0f, state.AIPlayerState.Mana);
            Assert.Same(AI.Hand, state.HandCards);
            Assert.Equal(AI.GetSelectedDeckData().Cards, state.DeckCards);
            Assert.Equal(User.Data.CurrentData.Health, state.OpponentPlayerState.Health);
        }

        [Fact]
        public void TheAIPlaysNoOtherCardWhileItsInterruptDeploysAndPlaysAgainOnceItHasFinished()
        {
            EnterBattle();
            // Discards the AI's first card until interrupt is in hand, at most 100 times, with
            // mana refilled before each discard.
            for (int i = 0; i < 100 && AI.Hand.TrueForAll(c => c.CardId != "interrupt"); i++)
            {
                AI.Data.CurrentData.Mana = AI.Data.MaxData.Mana;
                AI.DiscardCard(AI.Hand[0].CardId, true);
            }
            AI.Data.CurrentData.Mana = AI.Data.MaxData.Mana;
            // The user's big guy gives the AI something to interrupt. Only log lines written after
            // this point are read.
            User.PlayOutsideCard("bigGuy");
            int seen = Log.Count;
            AI.AIController.Activate(true);

            // Within 1.2 s the AI's only play must be the interrupt. Two seconds later, once the
            // interrupt has finished, at least one more play must appear.
            Game.Wait(1.2f);
            Assert.Equal(new[] { "[CFPTNetworkPlayerController] PlayingCard: interrupt -- Player02" }, Log.Skip(seen).Where(l => l.Contains("PlayingCard")));
            Game.Wait(2f);
            Assert.NotEmpty(Log.Skip(seen).Where(l => l.Contains("PlayingCard")).Skip(1));
        }

        [Fact]
        public void PartyModeStartsAtSixtySecondsAndTheClockDecidesByHealth()
        {
            EnterBattle();
            CFPTGameTimeManagerImpl clock = Singleton<CFPTGameTimeManagerImpl>.Instance;
            float regen = User.Data.CurrentData.ManaRegenRate;
            // Setting the clock to 61 lets it cross 60 during the 2 s wait, which starts party
            // mode and doubles mana regeneration.
            clock.CurrentGameTime = 61f;
            Game.Wait(2f);
            Assert.True(Mode.IsOnPartyTime);
            Assert.Equal(2f * regen, User.Data.CurrentData.ManaRegenRate);

            // The AI is left 1 health behind. With the clock at 1, time runs out within 8 s and
            // the higher health wins, so the user's WinPopUp shows.
            AI.Data.CurrentData.Health = User.Data.CurrentData.Health - 1f;
            clock.CurrentGameTime = 1f;
            Game.Wait(8f);
            Assert.True(Mode.IsGameFinished);
            Assert.NotNull(GameObject.Find("Hud/WinPopUp"));
        }

        [Fact]
        public void TheOldNetworkControllerOfTheDeadPlayerDiesWhenTheGameFinishes()
        {
            EnterBattle();
            // GameFinished, sent to the AI's object with Player02 as its argument, must reach the
            // old network controller and kill that player, setting its health to 0.
            AI.gameObject.AddComponent<CFPTNetworkPlayerControllerOld>();
            AI.gameObject.SendMessage("GameFinished", PlayerControllerId.Player02);
            Assert.False(AI.IsAlive);
            Assert.Equal(0f, AI.Data.CurrentData.Health);
        }
    }
}
