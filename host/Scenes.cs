// The build list: each scene is a method that creates what the scene holds, the game's own
// classes with their fields set, using prefabs from Assets/Resources for views.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace CardFightPro.Host
{
    public static class Scenes
    {
        /// <summary>
        /// Position in this list is the build index: Splash 0, MainMenu 1, CFPTScene 2,
        /// CFPTMultiplayerScene 3, PTMenu 4, Demo2DJumpAndRun 5. Moving an entry changes what a
        /// numeric load opens. Each action builds its scene's objects.
        /// </summary>
        public static readonly List<KeyValuePair<string, Action>> List = new List<KeyValuePair<string, Action>>
        {
            new KeyValuePair<string, Action>("Splash", Splash),
            new KeyValuePair<string, Action>("MainMenu", MainMenu),
            new KeyValuePair<string, Action>("CFPTScene", Battle),
            new KeyValuePair<string, Action>("CFPTMultiplayerScene", MultiplayerBattle),
            new KeyValuePair<string, Action>("PTMenu", PrototypeMenu),
            new KeyValuePair<string, Action>("Demo2DJumpAndRun", JumpAndRunDemo),
        };

        /// <summary>A prefab from Assets/Resources placed in the scene under its own name.</summary>
        static T Place<T>(string path, string name = null) where T : Component
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                throw new InvalidOperationException("Missing prefab Assets/Resources/" + path + ".json");
            }
            GameObject placed = Object.Instantiate(prefab);
            // A given name replaces the prefab's, so a view placed as "Hud" is reached by command
            // paths that start with Hud.
            placed.name = name ?? prefab.name;
            // The component is looked up on the placed root object only.
            return placed.GetComponent<T>();
        }

        static T Add<T>(string name) where T : Component
        {
            // Each call makes a new object holding just that component, so two calls with the same
            // name make two objects.
            return new GameObject(name).AddComponent<T>();
        }

        /// <summary>
        /// A manager the scene holds, unless one kept from an earlier scene (a singleton kept with
        /// DontDestroyOnLoad) stands in its place: two would both answer the same static events.
        /// </summary>
        static T Manager<T>(string name, string prefab = null) where T : Component
        {
            // FindObjectOfType also returns one made earlier in the same scene build. A kept
            // manager keeps its own name and fields, and neither the prefab nor the name argument
            // is then used.
            T kept = Object.FindObjectOfType<T>();
            return kept != null ? kept : prefab != null ? Place<T>(prefab, name) : Add<T>(name);
        }

        static void Splash()
        {
            // The controller exists before its pop-up is wired in and before the splash mode takes
            // a reference to it.
            CFPTBlockGameController block = Add<CFPTBlockGameController>("BlockGameController");
            block.BlockGamePopUp = Place<CFPTUIBlockGamePopUpController>("CardFighter/UI/CFPTUIBlockGamePopUp");
            Add<CFPTSplashGameMode>("SplashGameMode").BlockGameController = block;
        }

        static void MainMenu()
        {
            Camera camera = Add<Camera>("Main Camera");
            // The MainCamera tag is what Camera.main looks for.
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<EnableCameraDepthInForward>();
            CFPTDataManagerImpl dataManager = Manager<CFPTDataManagerImpl>("CFPTDataManager", "Managers/CFPTDataManager");
            CFPTPlayerManagerImpl playerManager = Manager<CFPTPlayerManagerImpl>("CFPTPlayerManager");
            CFPTCardManagerImpl cardManager = Manager<CFPTCardManagerImpl>("CFPTCardManager");
            CFPTRewardManagerImpl rewardManager = Manager<CFPTRewardManagerImpl>("CFPTRewardManager");
            CFPTChestManagerImpl chestManager = Manager<CFPTChestManagerImpl>("CFPTChestManager");
            CFPTArenaManagerImpl arenaManager = Manager<CFPTArenaManagerImpl>("CFPTArenaManager");
            CFPTCharacterManagerImpl characterManager = Manager<CFPTCharacterManagerImpl>("CFPTCharacterManager");
            CFPTStoreManagerImpl storeManager = Manager<CFPTStoreManagerImpl>("CFPTStoreManager");
            CFPTUIMainMenuController menu = Place<CFPTUIMainMenuController>("CardFighter/UI/CFPTUIMainMenu");
            // The store's confirm pop-up is the menu's own MessagePopUp, so the menu must be
            // placed before this line.
            storeManager.ConfirmPopUpController = menu.MessagePopUp;
            // Passing true includes inactive mockups, so every mockup, shown or not, gets its
            // MainMenu reference.
            foreach (CFPTUIMockup mockup in Place<Transform>("CardFighter/UI/Mockups/CFPTUIMockups").GetComponentsInChildren<CFPTUIMockup>(true))
            {
                mockup.MainMenu = menu;
            }
            Add<CFPTRewardTest>("RewardTest").arenaId = "Arena1";
            Add<CFPTDataTest>("DataTest");
            Add<CFPTTimeManagerImpl>("CFPTTimeManager").MinSecondsBetweenRequests = 60;

            // The game mode comes last: its Awake initialises everything above.
            CFPTMainMenuGameMode mode = Add<CFPTMainMenuGameMode>("MainMenuGameMode");
            // Each manager is handed over even when it was kept from an earlier scene, so the mode
            // always reaches the live instance.
            mode.DataManager = dataManager;
            mode.PlayerManager = playerManager;
            mode.CardManager = cardManager;
            mode.RewardManager = rewardManager;
            mode.ChestManager = chestManager;
            mode.ArenaManager = arenaManager;
            mode.CharacterManager = characterManager;
            mode.StoreManager = storeManager;
            mode.UIMainMenuController = menu;
        }

        /// <summary>What both battle scenes hold but the players and the starter.</summary>
        static void BattleManagers(CFPTGameMode modePrefab, string hud)
        {
            Camera camera = Add<Camera>("Main Camera");
            camera.tag = "MainCamera";
            // Only the data manager is held in a local, because the mode created below is given
            // it.
            CFPTDataManagerImpl dataManager = Manager<CFPTDataManagerImpl>("CFPTDataManager", "Managers/CFPTDataManager");
            Manager<CFPTPlayerManagerImpl>("CFPTPlayerManager");
            Manager<CFPTCardManagerImpl>("CFPTCardManager");
            Manager<CFPTChestManagerImpl>("CFPTChestManager");
            Manager<CFPTRewardManagerImpl>("CFPTRewardManager");
            Manager<CFPTArenaManagerImpl>("CFPTArenaManager");
            Manager<CFPTActionManagerImpl>("CFPTActionManager");
            Manager<CFPTCreatureManagerImpl>("CFPTCreatureManager");
            Manager<CFPTGameTimeManagerImpl>("CFPTGameTimeManager");
            // Factories and the card prefab are set on every load, even on a kept manager,
            // replacing what an earlier battle gave it.
            Manager<CFPTCharacterManagerImpl>("CFPTCharacterManager").CharacterFactory = Add<CFPTGameCharacterFactory>("CFPTGameCharacterFactory");
            Manager<CFPTScenarioManagerImpl>("CFPTScenarioManager").ScenarioFactory = Add<CFPTGameScenarioFactory>("CFPTGameScenarioFactory");
            Manager<CFPTGameCardProviderImpl>("CFPTGameCardProvider").GameCardDefaulPrefab = Resources.Load<CFPTGameCard>("CardFighter/Cards/CFPTGameCard");
            Manager<InputManager>("InputManager", "Prefabs/InputManager");
            // The HUD is always named Hud, whichever prefab is used, so command paths work the
            // same in both battles.
            Place<Transform>(hud, "Hud");

            CFPTGameModeFactory factory = Add<CFPTGameModeFactory>("CFPTGameModeFactory");
            // The factory knows just this one mode, and after Init it is asked for that mode by
            // the prefab's Id.
            factory.GameModes = new List<CFPTGameMode> { modePrefab };
            factory.Init();
            CFPTGameMode mode = factory.CreateGameMode(modePrefab.Id);
            // Renaming to the prefab's name, such as CFPTGameMode, makes the mode findable by that
            // name, whatever name the factory gave it.
            mode.name = modePrefab.name;
            // Set as in the scene's inspector: the search pop-up's AI fallback reads it before the mode's Init.
            mode.DataManager = dataManager;
        }

        static void Battle()
        {
            BattleManagers(Resources.Load<CFPTGameMode>("CardFighter/GameModes/CFPTGameMode"), "CardFighter/UI/CFPTHud");
            CFPTPlayerController user = Place<CFPTPlayerController>("CardFighter/Players/CFPTPlayer1");
            CFPTPlayerController ai = Place<CFPTAIPlayerController>("CardFighter/Players/CFPTAIPlayer");
            // This list puts the user's controller first and the AI's second.
            Object.FindObjectOfType<CFPTInputManager>().PlayerControllers = new List<CFPTPlayerController> { user, ai };
            // The starter is added last, after the players are in place.
            Add<CFPTGameStarter>("CFPTGameStarter");
        }

        /// <summary>The players come from the Photon stand-in once the matchmaker is in a room.</summary>
        static void MultiplayerBattle()
        {
            BattleManagers(Resources.Load<CFPTGameMode>("CardFighter/GameModes/CFPTMPGameMode"), "CardFighter/UI/CFPTMPHud");
            // Unlike Battle, no players are placed here. The scene adds the multiplayer manager
            // and the search pop-up, then the matchmaker starter.
            Manager<CFPTMPGameManagerImpl>("CFPTMPGameManager");
            Place<CFPTUISearchOpponentPopUp>("CardFighter/UI/CFPTUISearchOpponentPopUp");
            MatchmakerStarter();
        }

        static void MatchmakerStarter()
        {
            CFPTGameStarter starter = Add<CFPTGameStarter>("CFPTGameStarter");
            // The matchmaker sits on the starter's own object, and the starter holds a reference
            // to it.
            starter.GameMatchMaker = starter.gameObject.AddComponent<CFPTGameMatchmaker>();
        }

        static void PrototypeMenu()
        {
            // The prototype menu is a single object with no managers.
            Add<UIPTMenu>("PTMenu");
        }

        /// <summary>
        /// Photon's jump-and-run demo: the master client of the matchmaker's room spawns the boxes.
        /// The matchmaker brings the player's data and controller, which reads the game mode.
        /// </summary>
        static void JumpAndRunDemo()
        {
            Manager<CFPTDataManagerImpl>("CFPTDataManager", "Managers/CFPTDataManager");
            Manager<CFPTPlayerManagerImpl>("CFPTPlayerManager");
            // A bare CFPTGameMode is added directly, without the factory the battle scenes use,
            // and no fields are set on it here.
            Add<CFPTGameMode>("CFPTGameMode");
            Add<Demo2DJumpAndRun>("Demo2DJumpAndRun");
            MatchmakerStarter();
        }
    }
}
