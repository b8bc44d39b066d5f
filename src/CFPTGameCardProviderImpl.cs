/*
 * Supplies per-player game card instances. A request first checks a two-level cache keyed by
 * player id, then card id. On a miss the card factory creates the card, and failing that the
 * default prefab is cloned. Either way the card is parented under a container object and given its
 * card data from the cards database, its owning controller and a level from the player's
 * inventory, then cached. Init must run before any request so that the container exists and the
 * cache is fresh. GetNewCard draws a random deck card that is in neither the hand nor the draw
 * pile.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFPTGameCardProviderImpl : MonoBehaviour {
	#region Constants

	/// <summary>
	/// Name given to the container object that InitActions creates when none was assigned.
	/// </summary>
	protected const string GAMECARD_CONTAINER_NAME = "_GameCardContainer";

	#endregion
	#region Public Vars

	public GameObject GameCardContainer;
	/// <summary>
	/// Clone source used when the factory returns nothing for an id; the clone is renamed and given
	/// that id.
	/// </summary>
	public CFPTGameCard GameCardDefaulPrefab;

	#endregion
	#region Protected Vars

	/// <summary>
	/// The outer key is the player id and the inner key is the card id, so each player holds at
	/// most one instance per card id, and asking for the same id twice for one player returns the
	/// same object.
	/// </summary>
	protected Dictionary<PlayerControllerId, Dictionary<string, CFPTGameCard>> CacheGameCards;

	#endregion
	#region Properties

	public bool IsInitialized {
		get; protected set;
	}

	#endregion
	#region Init

	/// <summary>
	/// Runs InitActions on the first call only, unless forceInit is set. A forced re-init replaces
	/// the cache, so cards cached earlier are no longer returned, though the shown code does not
	/// destroy them.
	/// </summary>
	public virtual void Init(bool forceInit = false)
	{
		if(!IsInitialized || forceInit) {
			IsInitialized = true;

			InitActions();
		}
	}

	#endregion
	#region Init Actions

	public virtual void InitActions()
	{
		if(GameCardContainer == null) {
			GameCardContainer = new GameObject(GAMECARD_CONTAINER_NAME);
			GameCardContainer.transform.SetAsFirstSibling();
		}

		CacheGameCards = new Dictionary<PlayerControllerId, Dictionary<string, CFPTGameCard>>();
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Returns null for an empty id, a null controller, or when neither the factory nor a default
	/// prefab gives a card. A cached card is reconfigured on every call: it is reparented, its data
	/// is reloaded and its level is recomputed.
	/// </summary>
	public CFPTGameCard GetCard(string cardId, CFPTPlayerController controller)
	{
		CFPTGameCard gameCard = null;

		if(!string.IsNullOrEmpty(cardId) && controller != null) {
			gameCard = GetFromCache(cardId, controller.Id);

			if(gameCard == null) {
				// instantiate the game card
				gameCard = CFPTGameCardFactory.CreateGameCard(cardId);

				if(gameCard == null && GameCardDefaulPrefab != null) {
					gameCard = Instantiate(GameCardDefaulPrefab);
					gameCard.name = cardId;
					gameCard.CardId = cardId;
				}
			}
			else {
				Debug.Log("[CFPTGameCardProviderImpl] Getting Cached Version of: " + cardId + " for player " + controller.Id);
			}

			if(gameCard != null) {
				gameCard.transform.parent = GameCardContainer.transform;
				gameCard.CardData = Singleton<CFPTDataManagerImpl>.Instance.CardsDB.GetCardData(cardId);
				gameCard.PlayerController = controller;

				if (gameCard.CardData != null)
				{

					// setup card level data
					CFPTPlayerCardData playerCardData = controller.PlayerData.Inventory.GetCard(cardId);
					if (playerCardData != null)
					{

						// The level comes from the player's owned copy; a card missing from the
						// inventory gets level 0. When the database has no data for the id,
						// LevelData keeps whatever it held before.
						gameCard.LevelData = gameCard.CardData.GetLevel(playerCardData.Level);
					}
					else {

						gameCard.LevelData = gameCard.CardData.GetLevel(0);
					}
				}

				AddToCache(gameCard, controller.Id);
			}
			else {
				Debug.LogError("[CFPTGameCardProviderImpl] There is no game card with id: " + cardId + ", and no default game card prefab");
			}
		}

		return gameCard;
	}

	/// <summary>
	/// Unlike GetCard, this needs PlayerData with its Inventory and Setup, plus controller.Data. It
	/// returns null when any of these is missing, when the setup's deck isn't found, or when every
	/// deck card is already in the hand or the draw pile.
	/// </summary>
	public CFPTGameCard GetNewCard(CFPTPlayerController controller)
	{
		CFPTGameCard gameCard = null;

		if(controller != null) {
			// get the game cards inventory
			if (controller.PlayerData != null && controller.PlayerData.Inventory != null
					&& controller.PlayerData.Setup != null && controller.Data != null)
			{

				// get player deck
				CFPTDeckData deck = controller.PlayerData.Inventory.GetDeck(controller.PlayerData.Setup.Deck);
				if (deck != null)
				{

					// store all available card list
					List<string> availableCardList = GetAvailableCardList(deck, controller.Data.Hand);

					if (availableCardList != null && availableCardList.Count > 0)
					{

						// get a random one
						string id = availableCardList[Random.Range(0, availableCardList.Count)];

						gameCard = GetFromCache(id, controller.Id);

						if (gameCard == null)
						{

							// instantiate the game card
							gameCard = CFPTGameCardFactory.CreateGameCard(id);

							if (gameCard == null && GameCardDefaulPrefab != null)
							{
								Debug.LogWarning("[CFPTGameCardProviderImpl] There is no GameCard with id: " + id + " in the factory. Creating default.");
								// there is no game card with that id creating a default one
								gameCard = Instantiate(GameCardDefaulPrefab);
								gameCard.name = id;
								gameCard.CardId = id;
							}
						}
						else {
							Debug.Log("[CFPTGameCardProviderImpl] Getting Cached Version of: " + id + " for player " + controller.Id);
						}

						if (gameCard != null)
						{
							gameCard.PlayerController = controller;
							gameCard.transform.parent = GameCardContainer.transform;

							// load the card data
							gameCard.CardData = Singleton<CFPTDataManagerImpl>.Instance.CardsDB.GetCardData(id);

							if (gameCard.CardData != null)
							{

								// setup card level data
								CFPTPlayerCardData playerCardData = controller.PlayerData.Inventory.GetCard(id);
								if (playerCardData != null)
								{

									gameCard.LevelData = gameCard.CardData.GetLevel(playerCardData.Level);
								}
								else {

									gameCard.LevelData = gameCard.CardData.GetLevel(0);
								}
							}

							AddToCache(gameCard, controller.Id);

						}
						else {
							Debug.LogError("[CFPTGameCardProviderImpl] There is no game card with id: " + id + ", and no default game card prefab");
						}
					}
				}
			}
		}

		return gameCard;
	}

	#endregion
	#region Protected Methods

	/// <summary>
	/// Example: deck [a, b, b, c], hand [a], draw pile [c] gives [b, b]. Duplicates in the deck are
	/// kept, which raises that card's chance in GetNewCard.
	/// </summary>
	protected List<string> GetAvailableCardList(CFPTDeckData deck, CFPTPlayerControllerHandData controllerHandData)
	{
		List<string> availableCardList = new List<string>();

		// Returns an empty list, never null, when the deck is empty or the hand data is null.
		if(deck != null && deck.Cards != null && deck.Cards.Count > 0 && controllerHandData != null) {
			List<string> deckCards = deck.Cards;
			List<string> cardsInHand = controllerHandData.Cards;
			List<string> cardsInDrawPile = controllerHandData.GetDrawPileCardsIds();

			if(cardsInHand == null) {
				cardsInHand = new List<string>();
			}

			if(cardsInDrawPile == null) {
				cardsInDrawPile = new List<string>();
			}

			foreach(string cardId in deckCards) {
				if(!string.IsNullOrEmpty(cardId) && !cardsInHand.Contains(cardId) && !cardsInDrawPile.Contains(cardId)) {
					availableCardList.Add(cardId);
				}
			}
		}

		return availableCardList;
	}

	protected void AddToCache(CFPTGameCard gameCard, PlayerControllerId controllerId)
	{
		if(gameCard != null && !string.IsNullOrEmpty(gameCard.CardId)) {
			string cardId = gameCard.CardId;

			if(CacheGameCards == null) {
				CacheGameCards = new Dictionary<PlayerControllerId, Dictionary<string, CFPTGameCard>>();
			}

			if(!CacheGameCards.ContainsKey(controllerId)) {
				CacheGameCards[controllerId] = new Dictionary<string, CFPTGameCard>();
			}

			Dictionary<string, CFPTGameCard> controllerCache = CacheGameCards[controllerId];
			if(controllerCache == null) {
				controllerCache = new Dictionary<string, CFPTGameCard>();
			}

			// An existing entry is kept, so the first instance cached for an id stays the one
			// GetFromCache returns.
			if(!controllerCache.ContainsKey(cardId)) {
				controllerCache[cardId] = gameCard;
			}

			CacheGameCards[controllerId] = controllerCache;
		}
	}

	protected CFPTGameCard GetFromCache(string cardId, PlayerControllerId controllerId)
	{
		CFPTGameCard gameCard = null;

		if(!string.IsNullOrEmpty(cardId) && CacheGameCards != null && CacheGameCards.ContainsKey(controllerId)) {
			Dictionary<string, CFPTGameCard> cacheController = CacheGameCards[controllerId];
			if(cacheController != null) {
				if(cacheController.ContainsKey(cardId)) {
					gameCard = cacheController[cardId];
				}
			}
		}

		return gameCard;
	}

	protected bool IsCached(string cardId, PlayerControllerId controllerId)
	{
		return GetFromCache(cardId, controllerId) != null;
	}

	#endregion
}
