/*
 * Sends game analytics to DeltaDNA: Init starts the SDK, and each Track method builds a parameter
 * dictionary, adds its own values and passes it to TrackEvent, which copies it into a GameEvent
 * and records it. Match details live in the inherited gameState field. UpdateGameState creates it
 * on the first call during a game mode and refreshes it on later calls,
 * SetTerminationGameStateReason annotates it, and ResetGameState clears it. Mission events are
 * skipped and card events lose their match fields while gameState is null, so UpdateGameState has
 * to run first. AddBasicParameters and its helpers add the shared keys such as client version,
 * platform, SDK version and player level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DeltaDNA;

public class CFPTDeltaDNAAnalyticsController : CFPTAnalyticsController
{
	public const string PROD_ENVIRONMENT_KEY				            = "PROD_ENVIRONMENT_KEY_PLACEHOLDER";
	public const string DEV_ENVIRONMENT_KEY				                = "DEV_ENVIRONMENT_KEY_PLACEHOLDER";
	/// <summary>
	/// Chooses which of the two environment keys Init passes to StartSDK; it points at the
	/// production key.
	/// </summary>
	public const string ENVIRONMENT_KEY			   			            = PROD_ENVIRONMENT_KEY;
	public const string COLLECT_URL							            = "https://collect-placeholder.deltadna.net/collect/api";
	public const string ENGAGE_URL							            = "https://engage-placeholder.deltadna.net";
	
	/// <summary>
	/// Event names passed to GameEvent; each Track method uses one of these, and two methods share
	/// the chest-opening name.
	/// </summary>
	public const string EVENT_GAMESTARTED                               = "gameStarted";
	public const string EVENT_GAMEENDED                                 = "gameEnded";
	public const string EVENT_MISSIONSTARTED                            = "missionStarted";
	public const string EVENT_MISSIONCOMPLETED                          = "missionCompleted";
	public const string EVENT_MISSIONFAILED                             = "missionFailed";
	public const string EVENT_MISSIONABANDONED                          = "missionAbandoned";
	public const string EVENT_LEVELUP                                   = "levelUp";
	public const string EVENT_TRANSACTION                               = "transaction";
	public const string EVENT_UIINTERACTION                             = "uiInteraction";
	public const string EVENT_CHARACTERCHANGED                          = "characterChanged";
	public const string EVENT_CARDUPGRADE                               = "cardUpgrade";
	public const string EVENT_ITEMCOLLECTED                             = "itemCollected";
	public const string EVENT_MAGICLOADED                               = "magicLoaded";
	public const string EVENT_MAGICUSED                                 = "magicUsed";
	public const string EVENT_OPENCHEST                                 = "openChest";
	public const string EVENT_OPTIONS                                   = "options";
	public const string EVENT_SPELLCHANGED                              = "spellChanged";
	public const string EVENT_UNLOCKCHEST                               = "unlockChest";
	public const string EVENT_MISSIONOPENED                             = "missionOpened";
	
	/// <summary>
	/// Parameter keys added to event dictionaries; the same key must not be added twice to one
	/// dictionary, because Dictionary.Add throws on a duplicate.
	/// </summary>
	public const string PARAM_LEVELUPNAME                               = "levelUpName";
	public const string PARAM_CLIENTVERSION                             = "clientVersion";
	public const string PARAM_DATAVERSION                               = "dataVersion";
	public const string PARAM_MISSIONID                                 = "missionID";
	public const string PARAM_MISSIONNAME                               = "missionName";
	public const string PARAM_MISSIONDURATION                           = "missionDuration";
	public const string PARAM_MISSIONDURATIONMAX                        = "missionDurationMax";
	public const string PARAM_MISSIONTYPE                               = "missionType";
	public const string PARAM_TIMESPLAYED                               = "timesPlayed";
	public const string PARAM_ISTUTORIAL                                = "isTutorial";
	public const string PARAM_CHARACTERP1                               = "characterP1";
	public const string PARAM_CHARACTERP2                               = "characterP2";
	public const string PARAM_TERMINATIONREASON                         = "terminationReason";
	public const string PARAM_UIACTION                                  = "UIAction";
	public const string PARAM_UINAME                                    = "UIName";
	public const string PARAM_UITYPE                                    = "UIType";
	public const string PARAM_PRODUCTID                                 = "productID";
	public const string PARAM_PRODUCTSRECEIVED                          = "productsReceived";
	public const string PARAM_PRODUCTSSPENT                             = "productsSpent";
	public const string PARAM_TRANSACTIONNAME                           = "transactionName";
	public const string PARAM_TRANSACTIONTYPE                           = "transactionType";
	public const string PARAM_STATUSP1                                  = "statusP1";
	public const string PARAM_STATUSP2                                  = "statusP2";
	public const string PARAM_HEALTHP1                                  = "healthP1";
	public const string PARAM_HEALTHP2                                  = "healthP2";
	public const string PARAM_MANAP1                                    = "manaP1";
	public const string PARAM_MANAP2                                    = "manaP2";
	public const string PARAM_MANAUSED                                  = "manaUsed";
	public const string PARAM_MASTERUSER                                = "masterUser";
	public const string PARAM_NEXTSPELL                                 = "nextSpell";
	public const string PARAM_SPELLONHAND1                              = "spellOnHand1";
	public const string PARAM_SPELLONHAND2                              = "spellOnHand2";
	public const string PARAM_SPELLONHAND3                              = "spellOnHand3";
	public const string PARAM_SPELLONHAND4                              = "spellOnHand4";
	public const string PARAM_SPELLP2                                   = "spellP2";
	public const string PARAM_SPELLSELECTED                             = "spellSelected";
	public const string PARAM_CARDIN                                    = "cardIn";
	public const string PARAM_CARDOUT                                   = "cardOut";
	public const string PARAM_CARDCOSTXP                                = "cardCostXP";
	public const string PARAM_CARDLEVEL                                 = "cardLevel";
	public const string PARAM_CARDRARITY                                = "cardRarity";
	public const string PARAM_CARDUPGRADED                              = "cardUpgraded";
	public const string PARAM_CARDXP                                    = "cardXP";
	public const string PARAM_CANCELMAGIC                               = "cancelMagic";
	public const string PARAM_CHESTCOST                                 = "chestCost";
	public const string PARAM_CHESTREASON                               = "chestReason";
	public const string PARAM_CHESTTIME                                 = "chestTime";
	public const string PARAM_CHESTTYPE                                 = "chestType";
	
	/// <summary>
	/// Sets debug logging and the client version on the DDNA singleton, then starts the SDK with
	/// the selected key and the collect and engage URLs.
	/// </summary>
	public override void	Init()
	{
		DDNA.Instance.SetLoggingLevel(DeltaDNA.Logger.Level.DEBUG);
		DDNA.Instance.ClientVersion = "1.0.0";
		DDNA.Instance.StartSDK(ENVIRONMENT_KEY, COLLECT_URL, ENGAGE_URL);
	}

	/// <summary>
	/// Records an event only when it has a name and at least one parameter; otherwise the call does
	/// nothing and reports no error.
	/// </summary>
	public override void  TrackEvent(string eventName, Dictionary<string, object> parameters)
	{
		if ( !String.IsNullOrEmpty(eventName) && (parameters != null) && (parameters.Count > 0) )
		{
			var evt = new GameEvent(eventName);
			// Every key/value pair becomes a GameEvent parameter under the same key, with no
			// conversion of the values.
			foreach (string key in parameters.Keys)
			{
				var val = parameters[key];
				evt.AddParam(key, val);
			}
			
			DDNA.Instance.RecordEvent(evt);
		}
	}

	/// <summary>
	/// Fills gameState from the running game mode; with no current game mode it returns without
	/// touching gameState.
	/// </summary>
	public override void UpdateGameState()
	{
		if (Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode != null)
		{
			// Mission fields are read only when gameState is created, so they stay fixed until
			// ResetGameState sets gameState to null again.
			if ( gameState == null )
			{
				gameState = new CFPTAnalyticsManagerImpl.CFPTAnalyticsGameState();

				// Counts as tutorial while any tutorial is still incomplete.
				gameState.isTutorial = !Singleton< CFPTTutorialManagerImpl >.Instance.AllTutorialsCompleted();

				// The arena id comes from PlayerPrefs; if no arena data is found, the mission
				// fields keep their default values.
				string selectedArenaId = PlayerPrefs.GetString("selectedArenaId", null);
				CFPTArenaData arenaData = CFPTArenaManager.Instance.GetArenaData(selectedArenaId);

				if( arenaData != null )
				{
					gameState.missionID = arenaData.Id;
					// An empty or null arena name is sent as "N/A".
					gameState.missionName = (!String.IsNullOrEmpty(arenaData.Name)) ? arenaData.Name : "N/A";
					// The maximum game time is floored to whole units, so 119.7 becomes 119.
					gameState.missionDurationMax = Mathf.FloorToInt(Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.TimeManager.MaxGameTime);
					gameState.missionType = ( gameState.isTutorial ) ? "tutorial" : "default";
				}
			}
			
			// Master flag and elapsed time are refreshed on every call, unlike the mission fields
			// above.
			gameState.masterUser = PhotonNetwork.isMasterClient;
			gameState.missionDuration = Mathf.FloorToInt(Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.TimeManager.CurrentGameTime);

			if (Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode != null)
			{
				CFPTPlayerController player1Controller = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetPlayerController(PlayerControllerId.Player01);
				CFPTPlayerController player2Controller = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetPlayerController(PlayerControllerId.Player02);

				if (player1Controller != null)
				{
					// Player 1's character id is stored both as characterID and as characterP1.
					gameState.characterID	= player1Controller.CurrentGameCharacter.Id;
					gameState.characterP1	= player1Controller.CurrentGameCharacter.Id;
					gameState.healthP1		= Mathf.FloorToInt(player1Controller.Data.CurrentData.Health);
					gameState.manaP1		= Mathf.FloorToInt(player1Controller.Data.CurrentData.Mana);
					CFPTPlayerControllerHandData hand = player1Controller.Data.Hand;
					
					if (hand != null && hand.Cards != null && hand.Cards.Count > 0)
					{
						// Only the first four hand cards are stored; for a hand of five, index 4
						// is ignored. Slots past the current hand size keep whatever earlier calls
						// stored.
						for (int i = 0, l = hand.Cards.Count; i < l; i++)
						{
							string cardId = hand.Cards[i];
							if (i == 0)
							{
								gameState.spellOnHand1 = cardId;
							}
							else if (i == 1)
							{
								gameState.spellOnHand2 = cardId;
							}
							else if (i == 2)
							{
								gameState.spellOnHand3 = cardId;
							}
							else if (i == 3)
							{
								gameState.spellOnHand4 = cardId;
							}
						}
					}
					
					// The next spell is the first card of player 1's draw pile; an empty pile
					// leaves the previous value unchanged.
					List<CFPTGameCard> deck = player1Controller.DrawPile;
					
					if (deck != null && deck.Count > 0 && deck[0] != null)
					{
						gameState.nextSpell = deck[0].CardId;
					}
				}

				if (player2Controller != null)
				{
					gameState.characterP2	= player2Controller.CurrentGameCharacter.Id;
					gameState.healthP2		= Mathf.FloorToInt(player2Controller.Data.CurrentData.Health);
					gameState.manaP2		= Mathf.FloorToInt(player2Controller.Data.CurrentData.Mana);
					
					// Player 2's spell is the first card in the Played state, or "N/A" when there
					// is none.
					List<CFPTGameCard> p2CardsList = player2Controller.GetCardsByState(CFPTGameCardState.Played);
					if (p2CardsList != null && p2CardsList.Count > 0 && p2CardsList[0] != null)
					{
						gameState.spellP2 = p2CardsList[0].CardId;
					}
					else
					{
						gameState.spellP2 = "N/A";
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Stores the reason for the lost, quit and card events to send; it has no effect before
	/// UpdateGameState has created gameState.
	/// </summary>
	public override void SetTerminationGameStateReason(string reason)
	{
		if (gameState != null)
		{
			gameState.terminationReason = reason;
		}
	}
	
	/// <summary>
	/// Sends nothing for installs.
	/// </summary>
	public override void TrackInstall()
	{
	}

	public override void TrackSessionStart()
	{
		// Session start is the only event that passes false as the second argument to
		// CreateBasicDeltaDNAParameters; it also adds a fixed data version.
		string eventName = EVENT_GAMESTARTED;

		var eventParams                             = CreateBasicDeltaDNAParameters(eventName, false);
		
		eventParams.Add(PARAM_DATAVERSION                       , "0.0.1");
		
		TrackEvent(eventName, eventParams);
	}

	/// <summary>
	/// Sends only the base parameters.
	/// </summary>
	public override void TrackSessionEnd()
	{
		string eventName = EVENT_GAMEENDED;

		var eventParams                             = CreateBasicDeltaDNAParameters(eventName);

		TrackEvent(eventName, eventParams);
	}
	
	/// <summary>
	/// Sends the mission identity fields only when gameState exists; otherwise no event is
	/// recorded.
	/// </summary>
	public override void TrackGameStartIntent()
	{
		string eventName = EVENT_MISSIONOPENED;

		var eventParams								= CreateBasicDeltaDNAParameters(eventName);

		if (gameState != null)
		{
			eventParams.Add(PARAM_ISTUTORIAL, 			gameState.isTutorial);
			eventParams.Add(PARAM_MISSIONID, 			gameState.missionID);
			eventParams.Add(PARAM_MISSIONNAME, 			gameState.missionName);
			eventParams.Add(PARAM_MISSIONTYPE, 			gameState.missionType);
			
			TrackEvent(eventName, eventParams);
		}
	}

	/// <summary>
	/// Sends the full match snapshot on a win; nothing is recorded while gameState is null.
	/// </summary>
	public override void TrackGameWon()
	{
		string eventName = EVENT_MISSIONCOMPLETED;

		var eventParams								= CreateBasicDeltaDNAParameters(eventName);

		if (gameState != null)
		{
			eventParams.Add(PARAM_CHARACTERP1, 			gameState.characterP1);
			eventParams.Add(PARAM_CHARACTERP2, 			gameState.characterP2);
			eventParams.Add(PARAM_ISTUTORIAL, 			gameState.isTutorial);
			eventParams.Add(PARAM_MISSIONDURATION, 		gameState.missionDuration);
			eventParams.Add(PARAM_MISSIONDURATIONMAX, 	gameState.missionDurationMax);
			eventParams.Add(PARAM_MISSIONID, 			gameState.missionID);
			eventParams.Add(PARAM_MISSIONNAME, 			gameState.missionName);
			eventParams.Add(PARAM_MISSIONTYPE, 			gameState.missionType);
			// Reward keys are added only for a reward with a non-empty id; experience is floored
			// to an int and soft coins are sent unchanged.
			if (gameState.rewardData != null && !String.IsNullOrEmpty(gameState.rewardData.RewardId))
			{
				eventParams.Add("rewardId", 				gameState.rewardData.RewardId);
				eventParams.Add("rewardExperienceCount", 	Mathf.FloorToInt(gameState.rewardData.Experience));
				eventParams.Add("rewardSoftcoinCount", 		gameState.rewardData.SoftCoins);
			}
			eventParams.Add(PARAM_HEALTHP1, 			gameState.healthP1);
			eventParams.Add(PARAM_HEALTHP2, 			gameState.healthP2);
			eventParams.Add(PARAM_MANAP1,				gameState.manaP1);
			eventParams.Add(PARAM_MASTERUSER,			gameState.masterUser);
			eventParams.Add(PARAM_NEXTSPELL, 			gameState.nextSpell);
			eventParams.Add(PARAM_SPELLONHAND1, 		gameState.spellOnHand1);
			eventParams.Add(PARAM_SPELLONHAND2, 		gameState.spellOnHand2);
			eventParams.Add(PARAM_SPELLONHAND3, 		gameState.spellOnHand3);
			eventParams.Add(PARAM_SPELLONHAND4, 		gameState.spellOnHand4);
			eventParams.Add(PARAM_SPELLP2,				gameState.spellP2);

			TrackEvent(eventName, eventParams);
		}
	}

	/// <summary>
	/// Sends the match snapshot on a loss, with the termination reason added only when one was set
	/// and is non-empty.
	/// </summary>
	public override void TrackGameLost()
	{
		string eventName = EVENT_MISSIONFAILED;

		var eventParams								= CreateBasicDeltaDNAParameters(eventName);

		if (gameState != null)
		{
			eventParams.Add(PARAM_CHARACTERP1, 			gameState.characterP1);
			eventParams.Add(PARAM_CHARACTERP2, 			gameState.characterP2);
			eventParams.Add(PARAM_ISTUTORIAL, 			gameState.isTutorial);
			eventParams.Add(PARAM_MISSIONDURATION, 		gameState.missionDuration);
			eventParams.Add(PARAM_MISSIONDURATIONMAX, 	gameState.missionDurationMax);
			eventParams.Add(PARAM_MISSIONID, 			gameState.missionID);
			eventParams.Add(PARAM_MISSIONNAME, 			gameState.missionName);
			eventParams.Add(PARAM_MISSIONTYPE, 			gameState.missionType);

			if (!String.IsNullOrEmpty(gameState.terminationReason))
			{
				eventParams.Add(PARAM_TERMINATIONREASON, gameState.terminationReason);
			}

			eventParams.Add(PARAM_HEALTHP1, 			gameState.healthP1);
			eventParams.Add(PARAM_HEALTHP2, 			gameState.healthP2);
			eventParams.Add(PARAM_MANAP1,				gameState.manaP1);
			eventParams.Add(PARAM_MASTERUSER,			gameState.masterUser);
			eventParams.Add(PARAM_NEXTSPELL, 			gameState.nextSpell);
			eventParams.Add(PARAM_SPELLONHAND1, 		gameState.spellOnHand1);
			eventParams.Add(PARAM_SPELLONHAND2, 		gameState.spellOnHand2);
			eventParams.Add(PARAM_SPELLONHAND3, 		gameState.spellOnHand3);
			eventParams.Add(PARAM_SPELLONHAND4, 		gameState.spellOnHand4);
			
			TrackEvent(eventName, eventParams);
		}
	}	

	/// <summary>
	/// Sends who is playing and which mission when play begins, with no health, mana or hand data.
	/// </summary>
	public override void TrackGameStart()
	{
		string eventName = EVENT_MISSIONSTARTED;

		var eventParams								= CreateBasicDeltaDNAParameters(eventName);

		if (gameState != null)
		{
			eventParams.Add(PARAM_CHARACTERP1, 			gameState.characterP1);
			eventParams.Add(PARAM_CHARACTERP2, 			gameState.characterP2);
			eventParams.Add(PARAM_ISTUTORIAL, 			gameState.isTutorial);
			eventParams.Add(PARAM_MISSIONID, 			gameState.missionID);
			eventParams.Add(PARAM_MISSIONNAME, 			gameState.missionName);
			eventParams.Add(PARAM_MISSIONTYPE, 			gameState.missionType);
			eventParams.Add(PARAM_MASTERUSER, 			gameState.masterUser);

			TrackEvent(eventName, eventParams);
		}
	}
	
	/// <summary>
	/// Sends the same fields as a loss, under the mission-abandoned event name.
	/// </summary>
	public override void TrackGameQuit()
	{
		string eventName = EVENT_MISSIONABANDONED;

		var eventParams								= CreateBasicDeltaDNAParameters(eventName);

		if (gameState != null)
		{
			eventParams.Add(PARAM_CHARACTERP1, 			gameState.characterP1);
			eventParams.Add(PARAM_CHARACTERP2, 			gameState.characterP2);
			eventParams.Add(PARAM_ISTUTORIAL, 			gameState.isTutorial);
			eventParams.Add(PARAM_MISSIONDURATION, 		gameState.missionDuration);
			eventParams.Add(PARAM_MISSIONDURATIONMAX, 	gameState.missionDurationMax);
			eventParams.Add(PARAM_MISSIONTYPE, 			gameState.missionType);
			eventParams.Add(PARAM_MISSIONID, 			gameState.missionID);
			eventParams.Add(PARAM_MISSIONNAME, 			gameState.missionName);

			if (!String.IsNullOrEmpty(gameState.terminationReason))
			{
				eventParams.Add(PARAM_TERMINATIONREASON, gameState.terminationReason);
			}

			eventParams.Add(PARAM_HEALTHP1, 			gameState.healthP1);
			eventParams.Add(PARAM_HEALTHP2, 			gameState.healthP2);
			eventParams.Add(PARAM_MANAP1,				gameState.manaP1);
			eventParams.Add(PARAM_MASTERUSER,			gameState.masterUser);
			eventParams.Add(PARAM_NEXTSPELL, 			gameState.nextSpell);
			eventParams.Add(PARAM_SPELLONHAND1, 		gameState.spellOnHand1);
			eventParams.Add(PARAM_SPELLONHAND2, 		gameState.spellOnHand2);
			eventParams.Add(PARAM_SPELLONHAND3, 		gameState.spellOnHand3);
			eventParams.Add(PARAM_SPELLONHAND4, 		gameState.spellOnHand4);

			TrackEvent(eventName, eventParams);
		}
	}

	/// <summary>
	/// Reports the level pair ending at the player's current level, so level 5 gives "4-5".
	/// </summary>
	public override void TrackPlayerLevelUp()
	{
		string eventName = EVENT_LEVELUP;

		var eventParams	                            = CreateBasicDeltaDNAParameters(eventName);
		
		int newLevel = Singleton<CFPTPlayerManagerImpl>.Instance.Player.Level;
		string levelPair = ( newLevel - 1 ) + "-" + newLevel;
		
		eventParams.Add(PARAM_LEVELUPNAME,			levelPair);
		
		TrackEvent(eventName, eventParams);
	}

	/// <summary>
	/// The previous character is sent under the cardIn key and the current one under cardOut.
	/// </summary>
	public override void TrackCharacterChanged(string prevCharacter, string currentCharacter)
	{
		string eventName = EVENT_CHARACTERCHANGED;

		var eventParams	                            = CreateBasicDeltaDNAParameters(eventName);

		eventParams.Add(PARAM_CARDIN, 			prevCharacter);
		eventParams.Add(PARAM_CARDOUT, 			currentCharacter);

		TrackEvent(eventName, eventParams);
	}

	/// <summary>
	/// Sends only the base parameters.
	/// </summary>
	public override void TrackItemCollected()
	{
		string eventName = EVENT_ITEMCOLLECTED;

		var eventParams	                            = CreateBasicDeltaDNAParameters(eventName);

		TrackEvent(eventName, eventParams);
	}

	/// <summary>
	/// For a null card the event still goes out, with only the base parameters.
	/// </summary>
	public override void TrackCardUpgrade(CFPTPlayerCardData playerCardData)
	{
		string eventName = EVENT_CARDUPGRADE;

		var eventParams	                            = CreateBasicDeltaDNAParameters(eventName);

		if (playerCardData != null)
		{
			CFPTCardData cardData					= Singleton< CFPTCardManagerImpl >.Instance.GetCardData(playerCardData.Id);
			// Uses the level data one below the card's new level, so a card now at level 3 reports
			// the experience cost stored for level 2, or 0 when that data is missing.
			CFPTCardLevelData cardLevel				= Singleton< CFPTCardManagerImpl >.Instance.GetCardLevelData(playerCardData.Id, (playerCardData.Level - 1));

			eventParams.Add(PARAM_CARDUPGRADED, playerCardData.Id);
			eventParams.Add(PARAM_CARDLEVEL, 	playerCardData.Level);
			eventParams.Add(PARAM_CARDXP, 		playerCardData.Experience);
			eventParams.Add(PARAM_CARDCOSTXP, 	(cardLevel != null) ? cardLevel.ExperienceToNextLevel : 0);
			// Rarity falls back to Common when the card definition cannot be found.
			eventParams.Add(PARAM_CARDRARITY,	(cardData != null) ? cardData.Rarity.ToString() : CFPTCardRarity.Common.ToString());
		}

		TrackEvent(eventName, eventParams);
	}

	/// <summary>
	/// Sent when a card is chosen; cancelMagic is always included, and card cost and id only for a
	/// non-null card.
	/// </summary>
	public override void TrackCardPlayed(CFPTGameCard gameCard, bool isCancellingAnother = false)
	{
		string eventName = EVENT_MAGICLOADED;

		var eventParams	                            = CreateBasicDeltaDNAParameters(eventName);
		
		eventParams.Add(PARAM_CANCELMAGIC, isCancellingAnother);
		
		if (gameCard != null)
		{
			// The card's current cost is floored to an int, so 2.9 is sent as 2.
			eventParams.Add(PARAM_MANAUSED, Mathf.FloorToInt(gameCard.CurrentCost));
			eventParams.Add(PARAM_SPELLSELECTED, gameCard.CardId);
		}

		// The match snapshot, including both status fields, is added only while gameState exists;
		// without it the event carries just the card fields.
		if (gameState != null)
		{
			eventParams.Add(PARAM_CHARACTERP1, 			gameState.characterP1);
			eventParams.Add(PARAM_CHARACTERP2, 			gameState.characterP2);
			eventParams.Add(PARAM_MISSIONDURATION, 		gameState.missionDuration);
			eventParams.Add(PARAM_MISSIONDURATIONMAX, 	gameState.missionDurationMax);
			eventParams.Add(PARAM_MISSIONTYPE, 			gameState.missionType);
			eventParams.Add(PARAM_MISSIONID, 			gameState.missionID);
			eventParams.Add(PARAM_MISSIONNAME, 			gameState.missionName);

			if (!String.IsNullOrEmpty(gameState.terminationReason))
			{
				eventParams.Add(PARAM_TERMINATIONREASON, gameState.terminationReason);
			}

			eventParams.Add(PARAM_HEALTHP1, 			gameState.healthP1);
			eventParams.Add(PARAM_HEALTHP2, 			gameState.healthP2);
			eventParams.Add(PARAM_MANAP1,				gameState.manaP1);
			eventParams.Add(PARAM_MASTERUSER,			gameState.masterUser);
			eventParams.Add(PARAM_NEXTSPELL, 			gameState.nextSpell);
			eventParams.Add(PARAM_SPELLONHAND1, 		gameState.spellOnHand1);
			eventParams.Add(PARAM_SPELLONHAND2, 		gameState.spellOnHand2);
			eventParams.Add(PARAM_SPELLONHAND3, 		gameState.spellOnHand3);
			eventParams.Add(PARAM_SPELLONHAND4, 		gameState.spellOnHand4);
			eventParams.Add(PARAM_SPELLP2,				gameState.spellP2);

			eventParams.Add(PARAM_STATUSP1, 			gameState.statusP1);
			eventParams.Add(PARAM_STATUSP2,				gameState.statusP2);
		}
		
		TrackEvent(eventName, eventParams);
	}

	/// <summary>
	/// Same parameters as TrackCardPlayed under the magic-used event name, but without cancelMagic.
	/// </summary>
	public override void TrackCardDeployed(CFPTGameCard gameCard)
	{
		string eventName = EVENT_MAGICUSED;
		
		var eventParams	                            = CreateBasicDeltaDNAParameters(eventName);
		
		if (gameCard != null)
		{
			eventParams.Add(PARAM_MANAUSED, Mathf.FloorToInt(gameCard.CurrentCost));
			eventParams.Add(PARAM_SPELLSELECTED, gameCard.CardId);
		}

		if (gameState != null)
		{
			eventParams.Add(PARAM_CHARACTERP1, 			gameState.characterP1);
			eventParams.Add(PARAM_CHARACTERP2, 			gameState.characterP2);
			eventParams.Add(PARAM_MISSIONDURATION, 		gameState.missionDuration);
			eventParams.Add(PARAM_MISSIONDURATIONMAX, 	gameState.missionDurationMax);
			eventParams.Add(PARAM_MISSIONTYPE, 			gameState.missionType);
			eventParams.Add(PARAM_MISSIONID, 			gameState.missionID);
			eventParams.Add(PARAM_MISSIONNAME, 			gameState.missionName);

			if (!String.IsNullOrEmpty(gameState.terminationReason))
			{
				eventParams.Add(PARAM_TERMINATIONREASON, gameState.terminationReason);
			}

			eventParams.Add(PARAM_HEALTHP1, 			gameState.healthP1);
			eventParams.Add(PARAM_HEALTHP2, 			gameState.healthP2);
			eventParams.Add(PARAM_MANAP1,				gameState.manaP1);
			eventParams.Add(PARAM_MASTERUSER,			gameState.masterUser);
			eventParams.Add(PARAM_NEXTSPELL, 			gameState.nextSpell);
			eventParams.Add(PARAM_SPELLONHAND1, 		gameState.spellOnHand1);
			eventParams.Add(PARAM_SPELLONHAND2, 		gameState.spellOnHand2);
			eventParams.Add(PARAM_SPELLONHAND3, 		gameState.spellOnHand3);
			eventParams.Add(PARAM_SPELLONHAND4, 		gameState.spellOnHand4);
			eventParams.Add(PARAM_SPELLP2,				gameState.spellP2);
			
			eventParams.Add(PARAM_STATUSP1, 			gameState.statusP1);
			eventParams.Add(PARAM_STATUSP2,				gameState.statusP2);
		}
		
		TrackEvent(eventName, eventParams);
	}
	
	/// <summary>
	/// Sends the swapped spells under cardIn and cardOut.
	/// </summary>
	public override void TrackCardChanged(string cardIn, string cardOut)
	{
		string eventName = EVENT_SPELLCHANGED;

		var eventParams	                            = CreateBasicDeltaDNAParameters(eventName);

		eventParams.Add(PARAM_CARDIN, 				cardIn);
		eventParams.Add(PARAM_CARDOUT, 				cardOut);
		
		TrackEvent(eventName, eventParams);
	}

	/// <summary>
	/// Shares the openChest event with TrackPurchaseChest; the two are told apart only by the
	/// chestReason value "time".
	/// </summary>
	public override void TrackOpenChest(CFPTChestData chestData)
	{
		string eventName = EVENT_OPENCHEST;

		var eventParams	                            = CreateBasicDeltaDNAParameters(eventName);

		if (chestData != null)
		{
			// A chest with no store entry is logged and reported with cost 0.
			CFPTStoreItemData chestCost				= Singleton<CFPTStoreManagerImpl>.Instance.GetStoreItemData(chestData.Id);
			int cost 								= 0;
			if (chestCost != null)
			{
				cost 								= chestCost.Cost;
			}
			else
			{
				Debug.LogWarning("[" + GetType().Name + "] Unable to get store chest. " + chestData.Id);
			}
			
			eventParams.Add(PARAM_CHESTCOST, 		cost);
			// The opening time is divided by 60 and floored, so 5400 becomes 90.
			eventParams.Add(PARAM_CHESTTIME, 		Mathf.FloorToInt(chestData.TimeToOpenChest / 60));
			eventParams.Add(PARAM_CHESTREASON,		"time");
			eventParams.Add(PARAM_CHESTTYPE, 		chestData.Category.ToString());
		}
		else
		{
			// A null chest still produces an event, with only the base parameters.
			Debug.LogWarning("[" + GetType().Name + "] Unable to get chest data. " + ( (chestData != null) ? chestData.Id : "NULL CHEST" ));
		}

		TrackEvent(eventName, eventParams);
	}

	/// <summary>
	/// Same as TrackOpenChest, but with chestReason set to "purchase".
	/// </summary>
	public override void TrackPurchaseChest(CFPTChestData chestData)
	{
		string eventName = EVENT_OPENCHEST;

		var eventParams	                            = CreateBasicDeltaDNAParameters(eventName);

		if (chestData != null)
		{
			CFPTStoreItemData chestCost				= Singleton<CFPTStoreManagerImpl>.Instance.GetStoreItemData(chestData.Id);
			int cost 								= 0;
			if (chestCost != null)
			{
				cost 								= chestCost.Cost;
			}
			else
			{
				Debug.LogWarning("[" + GetType().Name + "] Unable to get store chest. " + chestData.Id);
			}

			eventParams.Add(PARAM_CHESTCOST, 		cost);
			eventParams.Add(PARAM_CHESTTIME, 		Mathf.FloorToInt(chestData.TimeToOpenChest / 60));
			eventParams.Add(PARAM_CHESTREASON,		"purchase");
			eventParams.Add(PARAM_CHESTTYPE, 		chestData.Category.ToString());
		}
		else
		{
			Debug.LogWarning("[" + GetType().Name + "] Unable to get chest data. " + ( (chestData != null) ? chestData.Id : "NULL CHEST" ));
		}

		TrackEvent(eventName, eventParams);
	}
	
	/// <summary>
	/// Needs both the player's chest and its definition; if either is missing, only the base
	/// parameters are sent.
	/// </summary>
	public override void TrackUnlockChest(CFPTPlayerChestData playerChest)
	{
		string eventName                            = EVENT_UNLOCKCHEST;
		
		var eventParams                             = CreateBasicDeltaDNAParameters(eventName);

		// The definition is looked up only for a non-null player chest, so a null argument never
		// reaches the chest manager.
		CFPTChestData chestData						= (playerChest != null) ? Singleton< CFPTChestManagerImpl >.Instance.GetChestData(playerChest.ChestId) : null;

		if (playerChest != null && chestData != null)
		{
			CFPTStoreItemData chestCost				= Singleton<CFPTStoreManagerImpl>.Instance.GetStoreItemData(playerChest.ChestId);
			int cost 								= 0;
			if (chestCost != null)
			{
				cost 								= chestCost.Cost;
			}
			else
			{
				Debug.LogWarning("[" + GetType().Name + "] Unable to get store chest. " + playerChest.ChestId);
			}

			eventParams.Add(PARAM_CHESTCOST, 		cost);
			eventParams.Add(PARAM_CHESTTIME, 		Mathf.FloorToInt(chestData.TimeToOpenChest / 60));
			// Chest type comes from the player's chest rather than from the chest definition.
			eventParams.Add(PARAM_CHESTTYPE, 		playerChest.ChestCategory.ToString());
		}
		else
		{
			Debug.LogWarning("[" + GetType().Name + "] Unable to get chest data. " + ( (playerChest != null) ? playerChest.ChestId : "NULL CHEST" ));
		}
		
		TrackEvent(eventName, eventParams);
	}

    /// <summary>
    /// Sends only the base parameters.
    /// </summary>
    public override void TrackSettings()
    {
		string eventName                            = EVENT_OPTIONS;

		var eventParams                             = CreateBasicDeltaDNAParameters(eventName);

		TrackEvent(eventName, eventParams);
    }

	/// <summary>
	/// The three UI strings are added as given, including null values.
	/// </summary>
	public override void TrackUIInteraction(string uiName, string uiType, string uiAction)
	{
		string eventName                            = EVENT_UIINTERACTION;

		var eventParams                             = CreateBasicDeltaDNAParameters(eventName);

		eventParams.Add(PARAM_UIACTION,				uiAction);
		eventParams.Add(PARAM_UINAME,				uiName);
		eventParams.Add(PARAM_UITYPE,				uiType);

		TrackEvent(eventName, eventParams);
	}

	/// <summary>
	/// Creates the dictionary when null. With an empty event name it returns it unchanged;
	/// otherwise it adds client version (if requested), platform, SDK version and user data (if
	/// requested). Because Add is used, the dictionary must not already hold any of these keys.
	/// </summary>
	protected override Dictionary<string, object>	AddBasicParameters(string eventName, Dictionary<string, object> parameters, bool addUserData = true, bool addClientVersion = true)
	{
		if (parameters == null)
		{
			parameters								= new Dictionary<string, object>();
		}
		
		if (!String.IsNullOrEmpty(eventName))
		{
			if (addClientVersion)
			{
				parameters.Add(PARAM_CLIENTVERSION, "0.0.4");				
			}

			AddPlatform(parameters);
			AddSdkVersion(parameters);

			if (addUserData)
			{
				AddUserData(parameters);
			}
		}
		return parameters;
	}
	
	/// <summary>
	/// Clearing gameState makes the next UpdateGameState call rebuild the mission fields from
	/// scratch.
	/// </summary>
	public override void ResetGameState()
	{
		gameState = null;
	}

	protected Dictionary<string, object>	AddPlatform(Dictionary<string, object> parameters)
	{
		// Platform is a fixed string, not read from the running device.
		parameters.Add("platform", "ANDROID");
		return parameters;
	}

	protected Dictionary<string, object>	AddSdkVersion(Dictionary<string, object> parameters)
	{
		parameters.Add("sdkVersion", "5.6.1f1");
		return parameters;
	}

	/// <summary>
	/// Player level and experience are each sent as -1 when no player data is loaded; experience is
	/// floored to an int.
	/// </summary>
	protected Dictionary<string, object>	AddUserData(Dictionary<string, object> parameters)
	{
		CFPTPlayerData playerData = Singleton<CFPTPlayerManagerImpl>.Instance.Player;
		parameters.Add("userLevel",     (playerData != null) ? playerData.Level : -1);
		parameters.Add("userXP",        (playerData != null) ? Mathf.FloorToInt(playerData.Experience) : -1);
		
		return parameters;
	}

	/// <summary>
	/// Builds a DeltaDNA Product holding one unit of the purchased item under the "Character" type;
	/// for a null item the Product is empty.
	/// </summary>
	protected Product						CreateProductsReceived(CFPTStoreItemData itemPurchased)
	{
		var productsReceived				= new Product();
		if (itemPurchased != null)
		{
			productsReceived.AddItem(itemPurchased.Id, "Character", 1);
		}
		return productsReceived;
	}

	/// <summary>
	/// Records the item's cost as spent soft coins, floored to an int; for a null item the Product
	/// is empty.
	/// </summary>
	protected Product						CreateProductSpent(CFPTStoreItemData itemPurchased)
	{
		var productsSpent					= new Product();
		if (itemPurchased != null)
		{
			productsSpent.AddVirtualCurrency("SoftCoins", "GRIND", Mathf.FloorToInt(itemPurchased.Cost));
		}
		return productsSpent;
	}
	
	protected Dictionary<string, object>	CreateReward(CFPTRewardData reward)
	{
		var rewardJson						= new Dictionary<string, object>();
		
		return rewardJson;
	}
}
