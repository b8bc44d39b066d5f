/*
 * Runs one match. It finds the scene's manager components and initializes them in a fixed
 * sequence. On start it loads the arena and scenario, preloads every card for each player, spawns
 * characters, sets up the HUD, and fills draw piles and hands before starting the match timer.
 * Player controllers are kept by numeric id. Every controller except the user's is set up either
 * from the remote Photon player in a multiplayer mode or as an AI with a stored name, a stored
 * character and a randomized level. A player at zero health, or the lower-health player when time
 * runs out, ends the game through the player-dead event followed by FinishGameMode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CFPTGameMode : GameMode {
	#region Constants

	/// <summary>
	/// PlayerPrefs keys that keep the AI opponent's name and character between sessions;
	/// GetAIPlayerData reads them and SetNewAIPlayerData writes them.
	/// </summary>
	public const string PREF_AI_PLAYERNAME = "ai_player_name";
	public const string PREF_AI_PLAYERCHARACTER = "ai_player_character";

	#endregion
	#region Public Vars

	public CFPTInputManager InputManager;
	public CFPTActionManagerImpl ActionManager;
	public CFPTCardManagerImpl CardManager;
	public CFPTCharacterManagerImpl CharacterManager;
	public CFPTChestManagerImpl ChestManager;
	public CFPTDataManagerImpl DataManager;
	public CFPTPlayerManagerImpl PlayerManager;
	public CFPTGameTimeManagerImpl TimeManager;
	public CFPTGameCardProviderImpl GameCardProvider;
	public CFPTRewardManagerImpl RewardManager;

	/// <summary>
	/// Keyed by the int value of each controller's Id and filled by LoadPlayerControllers.
	/// </summary>
	public Dictionary<int, CFPTPlayerController> PlayerControllers;

	public CFPTHudController HudController;

	public bool usePentagrams = true;
	public bool useMagicFx = true;
	public int MaxSimultaneousCards = 3;
	public int MaxSimultaneousCreatures = 2;

	public bool CancelSelfSpells = true;

	#endregion

	#region Protected Vars

	protected CFPTArenaData ArenaData;
	public CFPTArenaManagerImpl ArenaManager;
	public CFPTScenarioManagerImpl ScenarioManager;
	public CFPTGameScenario GameScenario;

	#endregion
	#region Properties

	/// <summary>
	/// Set to true by StartPartyMode.
	/// </summary>
	public bool IsOnPartyTime {
		get; set;
	}

	#endregion
	#region Events

	/// <summary>
	/// Static, so subscribers receive these events from whichever mode instance raises them.
	/// </summary>
	public static event Action<CFPTPlayerController> OnPlayerDead;
	public static event Action<float> OnPartyTimeStarted;

	#endregion
	#region Monobehavour Methods

	/// <summary>
	/// Keyboard shortcuts: W makes the user's controller win and L makes it die. Only the first
	/// matching controller is affected, and W takes precedence when both keys go down in the same
	/// frame.
	/// </summary>
	protected virtual void Update()
	{
		if(PlayerControllers != null && PlayerControllers.Count > 0) {
			if(Input.GetKeyDown(KeyCode.W)) {
				PlayerControllerId userId = GetUserPlayerId();

				foreach(CFPTPlayerController controller in PlayerControllers.Values) {
					if(controller != null && controller.Id == userId) {
						controller.Win();
						break;
					}
				}
			}
			else if(Input.GetKeyDown(KeyCode.L)) {
				PlayerControllerId userId = GetUserPlayerId();

				foreach(CFPTPlayerController controller in PlayerControllers.Values) {
					if(controller != null && controller.Id == userId) {
						controller.Die();
						break;
					}
				}
			}
		}
	}

	#endregion
	#region Bind Events

	/// <summary>
	/// These are static events, so UnBindEvents must remove exactly these handlers or the events
	/// keep referencing this mode.
	/// </summary>
	protected override void BindEvents()
	{
		base.BindEvents();

		CFPTPlayerController.OnDamaged += CFPTPlayerController_OnDamaged;
		
        CFPTUISearchOpponentBetController.OnOpponentFound += CFPTUISearchOpponentBetController_OnOpponentFound;
		CFPTGameTimeManagerImpl.OnTimeEnds += CFPTGameTimeManagerImpl_OnTimeEnds;
	}

	protected override void UnBindEvents()
	{
		CFPTPlayerController.OnDamaged -= CFPTPlayerController_OnDamaged;
		CFPTUISearchOpponentBetController.OnOpponentFound -= CFPTUISearchOpponentBetController_OnOpponentFound;
		CFPTGameTimeManagerImpl.OnTimeEnds -= CFPTGameTimeManagerImpl_OnTimeEnds;

		base.UnBindEvents();
	}

	#endregion
	#region Load Controllers

	/// <summary>
	/// Fields set in the inspector are kept; only empty ones are looked up in the scene, and a
	/// lookup that finds nothing leaves the field null.
	/// </summary>
	protected override void LoadControllers()
	{
		// input manager
		if (InputManager == null)
		{
			InputManager = FindObjectOfType(typeof(CFPTInputManager)) as CFPTInputManager;
		}

		if (DataManager == null)
		{
			DataManager = FindObjectOfType(typeof(CFPTDataManagerImpl)) as CFPTDataManagerImpl;
		}

		// load the CFPTActionManager
		if (ActionManager == null)
		{
			ActionManager = FindObjectOfType(typeof(CFPTActionManagerImpl)) as CFPTActionManagerImpl;
		}

		// load the CFPTCharacterManager
		if (CharacterManager == null)
		{
			CharacterManager = FindObjectOfType(typeof(CFPTCharacterManagerImpl)) as CFPTCharacterManagerImpl;
		}

		// load the CFPTCardManager
		if (CardManager == null)
		{
			CardManager = FindObjectOfType(typeof(CFPTCardManagerImpl)) as CFPTCardManagerImpl;
		}

		if (ChestManager == null)
		{
			ChestManager = FindObjectOfType(typeof(CFPTChestManagerImpl)) as CFPTChestManagerImpl;
		}

		if (PlayerManager == null)
		{
			PlayerManager = FindObjectOfType(typeof(CFPTPlayerManagerImpl)) as CFPTPlayerManagerImpl;
		}

		if(GameCardProvider == null) {
			GameCardProvider = FindObjectOfType(typeof(CFPTGameCardProviderImpl)) as CFPTGameCardProviderImpl;
		}

		if(ArenaManager == null) {
			ArenaManager = FindObjectOfType(typeof(CFPTArenaManagerImpl)) as CFPTArenaManagerImpl;
		}

		if(ScenarioManager == null) {
			ScenarioManager = FindObjectOfType(typeof(CFPTScenarioManagerImpl)) as CFPTScenarioManagerImpl;
		}

		if(TimeManager == null) {
			TimeManager = FindObjectOfType(typeof(CFPTGameTimeManagerImpl)) as CFPTGameTimeManagerImpl;
		}

		if(RewardManager == null) {
			RewardManager = FindObjectOfType(typeof(CFPTRewardManagerImpl)) as CFPTRewardManagerImpl;
		}

		// player controllers
		LoadPlayerControllers();

		// hud controller
		LoadHudController();
	}

	#endregion
	#region Init Controllers

	/// <summary>
	/// The time, data, action, character, card, player, arena and scenario managers and the card
	/// provider are used unguarded and must exist. The input, chest and reward managers may be
	/// missing. Forcing the card provider's init clears its cache before StartActions preloads
	/// cards.
	/// </summary>
	protected override void InitControllers()
	{
		// time manager
		TimeManager.Init(true);

		// input manager
		if(this.InputManager != null) {
			this.InputManager.Init(true);
		}

		// data manager
		this.DataManager.Init(true);
		// action manager
		ActionManager.Init(true);
		// character manager
		CharacterManager.Init(true);
		// card manager
		CardManager.Init(true);
		// chest manager
		if(ChestManager != null) {
			ChestManager.Init(true);
		}
		// player manager
		this.PlayerManager.Init(true);
		// CFPTArenaManager manager
		ArenaManager.Init(true);
		// scenario manager
		ScenarioManager.Init(true);
		// game card provider
		GameCardProvider.Init(true);

		// rewards
		if(RewardManager != null) {
			RewardManager.Init(true);
		}

		// player controllers init
		InitPlayerControllers();

		// sound manager
		InitSoundManager();

		// tutorial manager
		Singleton<CFPTTutorialManagerImpl>.Instance.Init();
	}

	#endregion
	#region Start Actions

	/// <summary>
	/// The steps build on each other: the scenario is chosen from ArenaData, CreateCharacters needs
	/// GameScenario, and cards are preloaded before draw piles and hands are filled.
	/// </summary>
	protected override void StartActions()
	{
		base.StartActions();

		// get the arena data
		LoadArenaData();
		// load the current scenary data
		LoadGameScenario();

		// preload the cards
		PreloadAllCards();
		// preload the creatures
		PreloadAllCreatures();

		// create the players controllers characters
		CreateCharacters();

		// init the hud
		InitHUD(true);

		// setup the draw pile
		FillPlayersDrawPile();
		// setup the hand
		FillPlayersHand();

		TimeManager.StartActions();

		// send battle music to the sound manager
		Singleton<CFPTSoundManagerImpl>.Instance.PlayBattleMusic();

		Singleton<CFPTTutorialManagerImpl>.Instance.StartNextTutorial();

		// send analytics message
		Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackGameStart();
	}

	#endregion
	#region Finish Actions

	protected override void FinishActions()
	{
		base.FinishActions();
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Needs at least two registered controllers; with fewer it only logs the count.
	/// </summary>
	public void StartGameModeIfAble() 
	{
		Debug.Log("[CFPTGameMode] Start if able: " + (PlayerControllers == null ? 0 : PlayerControllers.Count));

		if(PlayerControllers != null && PlayerControllers.Count >= 2) {
			StartGameMode();
		}
	}

	/// <summary>
	/// Every client initializes the HUD it finds, but only the Photon master client stores it in
	/// HudController.
	/// </summary>
	public virtual void InitHUD(bool forceInit)
	{
		CFPTHudController hud = FindObjectOfType(typeof(CFPTHudController)) as CFPTHudController;

		if(PhotonNetwork.isMasterClient) {
			HudController = hud;
		}

		if(hud != null) {
			hud.Init(forceInit);
		}
	}

	/// <summary>
	/// Each call adds the initial regen rate on top of the current one again. The value 2 passed to
	/// listeners is fixed and is not computed from the rates.
	/// </summary>
	public virtual void StartPartyMode() {
		IsOnPartyTime = true;

		// double player mana regeneration rate
		if(PlayerControllers != null && PlayerControllers.Count > 0) {
			foreach(CFPTPlayerController playerController in PlayerControllers.Values) {
				if(playerController != null) {
					// Example: an initial rate of 1.5 with a current rate of 1.5 becomes 3; a
					// second call would make it 4.5.
					playerController.Data.CurrentData.ManaRegenRate += playerController.Data.InitialData.ManaRegenRate;
				}
			}
		}

		// notify
		if(OnPartyTimeStarted != null) {
			OnPartyTimeStarted(2f);
		}
	}

	/// <summary>
	/// Returns null when no controller is registered under that id.
	/// </summary>
	public CFPTPlayerController GetPlayerController(PlayerControllerId playerControllerId)
	{
		CFPTPlayerController controller = null;

		if(PlayerControllers != null && PlayerControllers.ContainsKey((int)playerControllerId)) {
			controller = PlayerControllers[(int)playerControllerId];
		}

		return controller;
	}

	#endregion
	#region Protected Methods

	/// <summary>
	/// Rebuilds the map from every enabled controller in the scene; when two controllers share an
	/// Id, only the one found last is kept.
	/// </summary>
	protected virtual void LoadPlayerControllers()
	{
		PlayerControllers = new Dictionary<int, CFPTPlayerController>();

		CFPTPlayerController[] availableControllers = FindObjectsOfType(typeof(CFPTPlayerController)) as CFPTPlayerController[];
		if(availableControllers != null && availableControllers.Length > 0) {
			foreach(CFPTPlayerController controller in availableControllers) {
				if(controller != null && controller.enabled) {
					PlayerControllers[(int)controller.Id] = controller;
				}
			}
		}
	}

	/// <summary>
	/// Each controller other than the user's gets its data first: in a multiplayer mode from the
	/// first remote Photon player, otherwise from the stored AI profile. Every controller, the
	/// user's included, is then initialized with force.
	/// </summary>
	protected virtual void InitPlayerControllers()
	{
		if(PlayerControllers != null && PlayerControllers.Count > 0) {
			PlayerControllerId userId = GetUserPlayerId();

			foreach(int playerControllerId in PlayerControllers.Keys) {
				CFPTPlayerController controller = PlayerControllers[playerControllerId];
				if(controller != null) {
					if(controller.Id != userId) {
						if(Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode is CFPTMPGameMode) {
							CFPTNetworkPlayerController networkController = controller.GetComponent<CFPTNetworkPlayerController>();
							if(networkController != null) {
								if(PhotonNetwork.otherPlayers != null && PhotonNetwork.otherPlayers.Length > 0) {
									// setup player data from photon player
									CFPTPlayerData pData = controller.GetPlayerDataFromPhotonPlayer(PhotonNetwork.otherPlayers[0]);
									if(pData != null) {
										controller.PlayerData = pData;
									}
								}
							}
						}
						else {
							// setup the ai player data
							CFPTAIPlayerData aiData = GetAIPlayerData();
							if (aiData != null) {
								controller.PlayerData.Nickname = aiData.Nickname;		
								int playerLevel = Singleton<CFPTPlayerManagerImpl>.Instance.Player.Level;

								// An offset above 0.6 gives the user's level plus 1, above 0.3
								// gives the same level, and up to 0.3 gives minus 1. Example: user
								// level 4 with offset 0.2 gives 3.
								float aiLevelOffset = UnityEngine.Random.Range(0f, 1f);
								if(aiLevelOffset > 0.3f) {
									if(aiLevelOffset > 0.6f) {
										controller.PlayerData.Level = playerLevel + 1;
									}
									else {
										controller.PlayerData.Level = playerLevel;
									}
								}
								else {
									controller.PlayerData.Level = playerLevel - 1;
								}

								// Keeps a user at level 0 from producing an AI at level -1.
								if(controller.PlayerData.Level < 0) {
									controller.PlayerData.Level = 0;
								}
								
								// setup the ai levels for the cards
								ApplyAICardLevels(controller);
							}

							// for single player games just make a new character data
							if(aiData != null && !string.IsNullOrEmpty(aiData.CharacterId)) {
								// An empty stored character falls back to GetRandomCharacter.
								controller.PlayerData.Setup.Character = aiData.CharacterId;
							}
							else {
								controller.PlayerData.Setup.Character = GetRandomCharacter();
							}
						}
					}

					controller.Init(true);
				}
			}
		}
	}

	/// <summary>
	/// Example: at AI level 5, common and rare cards get a level from 0 to 3 (max 4, exclusive),
	/// and epic, elite and legendary cards get 0 or 1 (max 5 / 2 = 2, exclusive).
	/// </summary>
	protected void ApplyAICardLevels(CFPTPlayerController playerController)
	{
		if(playerController != null && playerController.PlayerData != null && playerController.PlayerData.Inventory != null
			&& playerController.PlayerData.Inventory.OwnedCards != null && playerController.PlayerData.Inventory.OwnedCards.Count > 0) {
			int aiLevel = playerController.PlayerData.Level;

			int commonLevelMaxRand = aiLevel - 1;
			int rareLevelMaxRand = aiLevel - 1;
			int epicLevelMaxRand = aiLevel / 2;
			int legendaryLevelMaxRand = aiLevel / 2;


			foreach(CFPTPlayerCardData playerCard in playerController.PlayerData.Inventory.OwnedCards) {
				// get card data
				CFPTCardData cardData = Singleton<CFPTCardManagerImpl>.Instance.GetCardData(playerCard.Id);
				if(cardData != null) {
					int cardLevel = 0;


					// A rarity that matches no case leaves cardLevel at 0, and the card is still
					// set to that level.
					switch(cardData.Rarity) {
						case CFPTCardRarity.Common:
							cardLevel = UnityEngine.Random.Range(0, commonLevelMaxRand);
							break;
						case CFPTCardRarity.Rare:
							cardLevel = UnityEngine.Random.Range(0, rareLevelMaxRand);
							break;
						case CFPTCardRarity.Epic:
							cardLevel = UnityEngine.Random.Range(0, epicLevelMaxRand);
							break;
						// Elite shares the epic cap.
						case CFPTCardRarity.Elite:
							cardLevel = UnityEngine.Random.Range(0, epicLevelMaxRand);
							break;
						case CFPTCardRarity.Legendary:
							cardLevel = UnityEngine.Random.Range(0, legendaryLevelMaxRand);
							break;
					}

					// apply new level
					playerCard.Level = cardLevel;
				}
			}
		}
	}

	protected virtual void InitSoundManager()
	{
		Singleton<CFPTSoundManagerImpl>.Instance.Init();
	}

	protected virtual void LoadHudController()
	{
		if(HudController == null) {
			HudController = FindObjectOfType(typeof(CFPTHudController)) as CFPTHudController;
		}
	}

	/// <summary>
	/// Requests every database card for each controller, so each player's card cache holds one
	/// configured instance per card id before draw piles and hands are filled.
	/// </summary>
	protected virtual void PreloadAllCards()
	{
		if(PlayerControllers != null && PlayerControllers.Count > 0) {
			List<CFPTCardData> cards = Singleton<CFPTDataManagerImpl>.Instance.GetCards();
			if(cards != null && cards.Count > 0) {
				foreach(int playerControllerId in PlayerControllers.Keys) {
					CFPTPlayerController controller = PlayerControllers[playerControllerId];
					if(controller != null) {
						foreach(CFPTCardData cardData in cards) {
							if(cardData != null) {
								Singleton<CFPTGameCardProviderImpl>.Instance.GetCard(cardData.Id, controller);
							}
						}
					}
				}
			}
		}
	}

	protected virtual void PreloadAllCreatures()
	{
		
	}

	protected virtual void PreloadAllEffects()
	{

	}

	protected virtual void FillPlayersDrawPile()
	{
		if(PlayerControllers != null && PlayerControllers.Count > 0) {
			foreach(int playerControllerId in PlayerControllers.Keys) {
				CFPTPlayerController controller = PlayerControllers[playerControllerId];
				
				if(controller != null) {
					controller.FillDrawPile();
				}
			}
		}
	}

	protected virtual void FillPlayersHand()
	{
		if(PlayerControllers != null && PlayerControllers.Count > 0) {
			foreach(int playerControllerId in PlayerControllers.Keys) {
				CFPTPlayerController controller = PlayerControllers[playerControllerId];
				
				if(controller != null) {
					controller.FillHand(true);
				}
			}
		}
	}

	protected virtual void PlayerDead(CFPTPlayerController playerController)
	{
		NotifyPlayerDead(playerController);
	}

	/// <summary>
	/// Raises OnPlayerDead only when someone subscribes, but finishes the game mode in either case.
	/// </summary>
	protected virtual void NotifyPlayerDead(CFPTPlayerController playerController)
	{
		if(OnPlayerDead != null) {
			OnPlayerDead(playerController);
		}

		// finish game mode
		FinishGameMode();
	}

	public void SetNewAIPlayerData(string newName, string characterId)
	{
		PlayerPrefs.SetString(PREF_AI_PLAYERNAME, newName);
		PlayerPrefs.SetString(PREF_AI_PLAYERCHARACTER, characterId);
	}

	public void RenewAIPlayerData()
	{
		// generate a new character to give to the ai
		string randomcharacterId = GetRandomCharacter();
		// generate a new name
		string randomName = Singleton<CFPTDataManagerImpl>.Instance.GetRandomPlayerName();

		// save new AI player data
		SetNewAIPlayerData(randomName, randomcharacterId);
	}

	/// <summary>
	/// With no stored name, a new random name and character are generated and saved, and the method
	/// then calls itself to read them back. A stored name with an empty character gives an empty
	/// CharacterId, which InitPlayerControllers replaces with a random character.
	/// </summary>
	public CFPTAIPlayerData GetAIPlayerData()
	{
		CFPTAIPlayerData aiData;

		string aiPlayerName = PlayerPrefs.GetString(PREF_AI_PLAYERNAME,null);
		string aiPlayerCharacter = PlayerPrefs.GetString(PREF_AI_PLAYERCHARACTER,null);

		if(string.IsNullOrEmpty(aiPlayerName)) {
			RenewAIPlayerData();
			aiData = GetAIPlayerData();
		}
		else {
			aiData = new CFPTAIPlayerData();
			aiData.Nickname = aiPlayerName;
			aiData.CharacterId = aiPlayerCharacter;

		}

		return aiData;
	}

	/// <summary>
	/// Loads only once per mode and falls back to a fixed arena id when none is stored. It logs an
	/// error but carries on when the arena manager is missing or returns nothing.
	/// </summary>
	protected virtual void LoadArenaData()
	{
		if(ArenaData == null) {
			string selectedArenaId = PlayerPrefs.GetString("selectedArenaId");
			if(string.IsNullOrEmpty(selectedArenaId)) {
				selectedArenaId = "beginer";
			}

			if(!string.IsNullOrEmpty(selectedArenaId) && ArenaManager != null) {
				ArenaData = ArenaManager.GetArenaData(selectedArenaId);
			}
		}

		if(ArenaData == null) {
			Debug.LogError("[CFPTGameMode] ArenaData is null!");
		}
	}

	protected virtual void LoadGameScenario()
	{
		if(GameScenario == null && ArenaData != null)
		{
			// An arena without a scenario id uses a fixed default scenario.
			string scenarioId = !string.IsNullOrEmpty(ArenaData.ScenarioId) ? ArenaData.ScenarioId : "SCENARIO_SNOW";
			if(!string.IsNullOrEmpty(scenarioId)) {
				CFPTScenarioData scenarioData = Singleton<CFPTDataManagerImpl>.Instance.GetScenario(scenarioId);
				if(scenarioData != null)
				{
					GameScenario = Singleton<CFPTScenarioManagerImpl>.Instance.CreateGameScenario(scenarioId);
					// The scenario data is attached after creation and before the Init call below.
					GameScenario.ScenarioData = scenarioData;
				}
			}	
		}

		if(GameScenario == null) {
			Debug.LogError("[CFPTGameMode] GameScenario is null!!!");
		}

		if(GameScenario != null) {
			GameScenario.Init(true);
		}
	}

	/// <summary>
	/// Virtual, so subclasses can place the local user in another slot; every other method here
	/// asks this one.
	/// </summary>
	public virtual PlayerControllerId GetUserPlayerId()
	{
		return PlayerControllerId.Player01;
	}

	/// <summary>
	/// Matches on each controller's Id field rather than the dictionary key and returns null when
	/// none matches.
	/// </summary>
	public virtual CFPTPlayerController GetUserPlayerController()
	{
		CFPTPlayerController playerController = null;

		PlayerControllerId userId = GetUserPlayerId();
		if(PlayerControllers != null && PlayerControllers.Count > 0) {
			foreach(CFPTPlayerController controller in PlayerControllers.Values) {
				if(controller != null && controller.Id == userId) {
					playerController = controller;
					break;
				}
			}
		}

		return playerController;
	}
	
	/// <summary>
	/// Builds a character for each controller with a known character id: the user's goes to the
	/// Player01 slot and any other controller's goes to Player02.
	/// </summary>
	protected virtual void CreateCharacters()
	{
		if(GameScenario != null && PlayerControllers != null && PlayerControllers.Count > 0) {
			PlayerControllerId userId = GetUserPlayerId();

			foreach(int playerControllerId in PlayerControllers.Keys) {
				CFPTPlayerController controller = PlayerControllers[playerControllerId];

				if(controller != null) {
					// Load the game character
					CFPTCharacterData character = Singleton<CFPTDataManagerImpl>.Instance.GetCharacter(controller.PlayerData.Setup.Character);
					if(character != null) {
						// instantiate the gameObject
						CFPTGameCharacter gameCharacter = Singleton<CFPTCharacterManagerImpl>.Instance.CreateGameCharacter(character.Id);
						if(gameCharacter != null) {
							if(controller.Id == userId) {
								GameScenario.SetCharacterParent(gameCharacter, PlayerControllerId.Player01);
							}
							else {

								GameScenario.SetCharacterParent(gameCharacter, PlayerControllerId.Player02);
								// The opponent's health display is scaled up to 1.5 only when its
								// canvas is present.
								if(gameCharacter.HealthController!=null && gameCharacter.HealthController.HealthCanvas!=null)
								{
									gameCharacter.HealthController.transform.localScale=new Vector3(1.5f,1.5f,1.5f);
								}
							}

							controller.CurrentGameCharacter = gameCharacter;

							gameCharacter.Init(character, controller, true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// A fixed character is returned until the tutorial manager reports all tutorials done and the
	/// AllTutorialComplete pref is nonzero. The result is empty when the character list is empty.
	/// </summary>
	public virtual string GetRandomCharacter()
	{
		string characterId = string.Empty;

		if (!Singleton<CFPTTutorialManagerImpl>.Instance.AllTutorialsCompleted() ||  PlayerPrefs.GetInt("AllTutorialComplete") == 0)
        {
						characterId = "characterCatWizard";

				} else
				{
					List<CFPTCharacterData> characterList = DataManager.GetCharacters();
					if(characterList != null && characterList.Count > 0) {
						// The int range excludes Count, so each character is equally likely;
						// with a single character the index is always 0.
						int rand = UnityEngine.Random.Range(0, characterList.Count);
						characterId = characterList[rand].Id;
					}
				}

		return characterId;
	}
	#endregion
	#region Callbacks

	/// <summary>
	/// Any damage event that leaves health at or below zero ends the game.
	/// </summary>
	protected virtual void CFPTPlayerController_OnDamaged(CFPTPlayerController playerController, CFPTGameAction action, float totalDamage, float realDamage)
	{
		if(playerController != null && playerController.Data.CurrentData.Health <= 0) {
			PlayerDead(playerController);
		}
	}

	/// <summary>
	/// Stopping every coroutine on this component first leaves only one start loop running, even
	/// when the event fires repeatedly.
	/// </summary>
	protected virtual void CFPTUISearchOpponentBetController_OnOpponentFound()
	{
		StopAllCoroutines();

		StartCoroutine(StartGameModeIfAbleCoroutine());
	}

	/// <summary>
	/// A tie in health goes to the else branch, so Player01 loses. For example, 40 against 40 ends
	/// with Player01 dead. The check is skipped once the game is finished.
	/// </summary>
	void CFPTGameTimeManagerImpl_OnTimeEnds(){
		CFPTPlayerController playerController1 = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetPlayerController(PlayerControllerId.Player01);
		CFPTPlayerController playerController2 = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetPlayerController(PlayerControllerId.Player02);
		if(playerController1 != null && playerController2 != null && !IsGameFinished){		
			if(playerController1.Data.CurrentData.Health > playerController2.Data.CurrentData.Health){
				PlayerDead(playerController2);
			}else{
				PlayerDead(playerController1);
			}
		}
	}

	/// <summary>
	/// Re-initializes and retries once per second until the mode reports it has started, for
	/// example while waiting for the second player to register.
	/// </summary>
	protected virtual IEnumerator StartGameModeIfAbleCoroutine()
	{
		while(!IsStarted) {
			Init(true);
			StartGameModeIfAble();

			yield return new WaitForSeconds(1.0f);
		}

		yield return null;
	}

	#endregion

	#region Internal Classes

	/// <summary>
	/// Both fields start as empty strings rather than null.
	/// </summary>
	[Serializable]
	public class CFPTAIPlayerData {
		public string Nickname;
		public string CharacterId;

		public CFPTAIPlayerData()
		{
			this.Nickname = string.Empty;
			this.CharacterId = string.Empty;
		}
	}

	#endregion
}
