using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class responsible for controlling platform player features
/// </summary>
public class CFPTPlayerController : PlayerController<CFPTPlayerData>
{
    /// <summary>
    /// Unity editor data
    /// </summary>
    public CFPTPlayerControllerData Data;

    /// <summary>
    /// Cards on player hand
    /// </summary>
    public List<CFPTGameCard> Hand;

    /// <summary>
    /// Cards on draw pile. It's like a stack, where the first card is the first card you get when you play
    /// </summary>
    public List<CFPTGameCard> DrawPile;

    /// <summary>
    /// List of every active character state
    /// </summary>
    public List<CFPTActiveStateData> ActiveStates;

    /// <summary>
    /// Represents wether this player controller should apply mana regeneration or not
    /// </summary>
    public bool ApplyManaRegen = false;

    /// <summary>
    /// Wether the player is stunned, meaning it cannot play cards
    /// </summary>
    public bool IsStunned = false;

    /// <summary>
    /// Current 3D character on scene
    /// </summary>
    public CFPTGameCharacter CurrentGameCharacter;

    /// <summary>
    /// Max amount of cards you can play simultaneous
    /// </summary>
    protected int MaxSimultaneousCards;

    /// <summary>
    /// Max amount of creatures you can have in the scene
    /// </summary>
    protected int MaxSimultaneousCreatures;

    /// <summary>
    /// Represents wether player won or not
    /// </summary>
    protected bool playerWin = false;

    /// <summary>
    /// Represents wether player lost or not
    /// </summary>
    protected bool playerLose = false;

    /// <summary>
    /// Wether the player controller should load the data from the database or not
    /// </summary>
    public bool ApplyDBData = true;

    /// <summary>
    /// Triggered when another player controller draws a new card and updates his hand
    /// </summary>
    public static event Action<CFPTPlayerController> OnHandChanged;

    /// <summary>
    /// Triggered when another player controller draws a new card and updates his draw pile
    /// </summary>
    public static event Action<CFPTPlayerController> OnDrawPileChanged;

    /// <summary>
    /// Triggered when another player controller is damaged
    /// </summary>
    public static event Action<CFPTPlayerController, CFPTGameAction, float, float> OnDamaged;

    /// <summary>
    /// Triggered when another player controller absorbs damage
    /// </summary>
    public static event Action<CFPTPlayerController, CFPTGameAction, float> OnDamageAbsorbed;

    /// <summary>
    /// Triggered when another player controller wins
    /// </summary>
    public static event Action<CFPTPlayerController> OnPlayerWin;

    /// <summary>
    /// Triggered when another player controller dies
    /// </summary>
    public static event Action<CFPTPlayerController> OnPlayerDead;

    /// <summary>
    /// Triggered when another player controller joins the match
    /// </summary>
    public static event Action<CFPTPlayerController> OnPlayerJoined;

    /// <summary>
    /// Triggered when a player controller interrupts all cards they are playing
    /// </summary>
    public static event Action<CFPTPlayerController, bool> OnAllCardsInterrupted;

    /// <summary>
    /// Triggered when a player controller changes all cards they are playing deploy time
    /// </summary>
    public static event Action<CFPTPlayerController> OnResetAllCardsDeployTime;

    /// <summary>
    /// Triggered when a player controller has a new character state added
    /// </summary>
    public static event Action<CFPTPlayerController, CFPTActiveStateData> OnNewCharacterStateAdded;

    /// <summary>
    /// Triggered when a player controller has a character state removed
    /// </summary>
    public static event Action<CFPTPlayerController, CFPTActiveStateData> OnCharacterStateRemoved;

    /// <summary>
    /// Whether the game is still running (player has neither won nor lost yet)
    /// </summary>
    public bool IsGameRunning
    {
        get
        {
            // False once either Win or Die has run. CanPlayCard depends on it.
            return !playerWin && !playerLose;
        }
    }

    #region Base Methods

    /// <summary>
    /// Inits information about the player controller
    /// </summary>
    protected override void InitActions(bool forceInit)
    {
        base.InitActions(forceInit);

        // The limits are read from the current game mode each init, after base.InitActions.
        MaxSimultaneousCards = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.MaxSimultaneousCards;
        MaxSimultaneousCreatures = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.MaxSimultaneousCreatures;
    }

    /// <summary>
    /// Binds event callbacks
    /// </summary>
    protected override void BindEvents()
    {
        CFPTGameMode.OnPlayerDead += CFPTGameMode_OnPlayerDead;
        CFPTGameCard.OnGameCardDeployed += CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDiscarded += CFPTGameCard_OnGameCardDiscarded;
        CFPTGameCard.OnGameCardCancelled += CFPTGameCard_OnGameCardCancelled;
    }

    /// <summary>
    /// Unbinds event callbacks
    /// </summary>
    protected override void UnBindEvents()
    {
        CFPTGameMode.OnPlayerDead -= CFPTGameMode_OnPlayerDead;
        CFPTGameCard.OnGameCardDeployed -= CFPTGameCard_OnGameCardDeployed;
        CFPTGameCard.OnGameCardDiscarded -= CFPTGameCard_OnGameCardDiscarded;
        CFPTGameCard.OnGameCardCancelled -= CFPTGameCard_OnGameCardCancelled;
    }

    /// <summary>
    /// Loads player data
    /// </summary>
    protected override void LoadPlayerData()
    {
        PlayerControllerId id = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetUserPlayerId();
        // Only the local user's controller loads from the player manager, and only when
        // ApplyDBData is set. The manager is initialized on demand, and its data is cloned before
        // use.
        if (Id == id && ApplyDBData)
        {
            if (!Singleton<CFPTPlayerManagerImpl>.Instance.IsInitialized)
            {
                Singleton<CFPTPlayerManagerImpl>.Instance.Init(false);
            }

            PlayerData = Singleton<CFPTPlayerManagerImpl>.Instance.Player.Clone();
        }

        if (PlayerData != null && Data != null)
        {
            // Load player level data
            CFPTPlayerLevelData levelData = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerLevelData(PlayerData.Level);

            Data.InitialData = PlayerData.InitialControllerData;
            Data.MaxData = PlayerData.MaxControllerData;

            // AI controllers keep the CurrentData they already have; only other controllers start
            // from InitialControllerData.
            if (!(this is CFPTAIPlayerController))
            {
                Data.CurrentData = PlayerData.InitialControllerData;
            }

            // Level data overrides Health in the initial, max and current data, so all three start
            // equal.
            if (levelData != null)
            {
                Data.InitialData.Health = levelData.BaseHealth;
                Data.MaxData.Health = levelData.BaseHealth;
                Data.CurrentData.Health = levelData.BaseHealth;
            }
        }
    }

    /// <summary>
    /// Updates actions for this platform player controller
    /// </summary>
    /// <param name="deltaTime"></param>
    protected override void UpdateActions(float deltaTime)
    {
        // Rates are per second, scaled by frame time and TimeMultiplier. Example: rate 2,
        // deltaTime 0.5 and multiplier 1 add 1 point. Health and armor regenerate every frame;
        // mana regenerates only when ApplyManaRegen is set.
        if (ApplyManaRegen)
        {
            ApplyMana(Data.CurrentData.ManaRegenRate * deltaTime *
                      Data.CurrentData.TimeMultiplier);
        }

        ApplyHealth(Data.CurrentData.HealthRegenRate * deltaTime *
                    Data.CurrentData.TimeMultiplier);

        ApplyArmor(Data.CurrentData.ArmorRegenRate * deltaTime *
                   Data.CurrentData.TimeMultiplier);
    }
    #endregion

    #region Player Data Methods

    /// <summary>
    /// Gets proper custome properties hashtable
    /// </summary>
    /// <returns></returns>
    public ExitGames.Client.Photon.Hashtable GetCustomProperties()
    {
        return Singleton<CFPTPlayerManagerImpl>.Instance.GetCustomProperties();
    }

    /// <summary>
    /// Converts from a Photon player to CFPT player data
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public CFPTPlayerData GetPlayerDataFromPhotonPlayer(PhotonPlayer player)
    {
        CFPTPlayerData playerData = null;

        if (player != null)
        {
            playerData = GetPlayerDataFromCustomProperties(player.CustomProperties);
        }

        return playerData;
    }

    /// <summary>
    /// Converts a custom properties hashtable to player data
    /// </summary>
    /// <param name="ht"></param>
    /// <returns></returns>
    public CFPTPlayerData GetPlayerDataFromCustomProperties(ExitGames.Client.Photon.Hashtable ht)
    {
        CFPTPlayerData playerData = null;

        // Player data travels as JSON under the "playerdata" key. A missing key or table gives
        // null with a warning.
        if (ht != null && ht.ContainsKey("playerdata"))
        {
            string jsonData = ht["playerdata"].ToString();
            playerData = GetPlayerDataFromJson(jsonData);
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] Null custom properties");
        }

        return playerData;
    }

    /// <summary>
    /// Loads CFPT player from hashtable
    /// </summary>
    /// <param name="ht"></param>
    public void LoadFromCustomProperties(ExitGames.Client.Photon.Hashtable ht)
    {
        PlayerData = GetPlayerDataFromCustomProperties(ht);
    }

    /// <summary>
    /// Gets player data from a jsonone
    /// </summary>
    /// <param name="jsonData"></param>
    /// <returns></returns>
    public CFPTPlayerData GetPlayerDataFromJson(string jsonData)
    {
        CFPTPlayerData playerData = null;

        // An empty or null string yields null without attempting to parse.
        if (!string.IsNullOrEmpty(jsonData))
        {
            playerData = JsonUtility.FromJson<CFPTPlayerData>(jsonData);
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] Null or empty json data");
        }

        return playerData;
    }

    /// <summary>
    /// Loads from a player data json
    /// </summary>
    /// <param name="jsonData"></param>
    public void LoadFromPlayerDataJson(string jsonData)
    {
        PlayerData = GetPlayerDataFromJson(jsonData);
    }

    #endregion


    #region State Management

    /// <summary>
    /// Called when player controller wins a match
    /// </summary>
    public void Win()
    {
        // The flag makes Win run once. It also needs a started game mode, so wins outside a
        // running match are ignored.
        if (!playerWin &&
            Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode != null &&
            Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted)
        {
            playerWin = true;
            IsAlive = true;
            // false is passed for hitPlayer, since the match is ending.
            InterruptAllCards(false);
            Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackGameWon();

            // Listeners run before FinishGameMode, so they still see the match as started.
            if (OnPlayerWin != null)
            {
                OnPlayerWin(this);
            }

            Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.FinishGameMode();
        }
    }

    /// <summary>
    /// Called when player controller dies in the match
    /// </summary>
    public void Die()
    {
        // The flag makes Die run once. Health is forced to 0 even if damage had not brought it
        // there.
        if (!playerLose &&
            Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode != null &&
            Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted)
        {
            playerLose = true;
            IsAlive = false;
            Data.CurrentData.Health = 0;
            InterruptAllCards(false);
            Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackGameLost();

            if (OnPlayerDead != null)
            {
                OnPlayerDead(this);
            }

            Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.FinishGameMode();
        }
    }

    #endregion

    #region Card Actions

    /// <summary>
    /// Special method to play a card that wasn't initially in this player's deck (like in cherry case)
    /// </summary>
    /// <param name="cardId">Card id to be played</param>
    /// <param name="rtt">Applied rtt</param>
    public void PlayOutsideCard(string cardId, float rtt = 0f)
    {
        // The card comes from the provider, not the hand, and is always force-played, so no hand
        // or mana checks apply.
        CFPTGameCard playCard = Singleton<CFPTGameCardProviderImpl>.Instance.GetCard(cardId, this);

        // These three card ids keep their own rtt; every other outside card takes the passed rtt.
        bool isExceptionCard = playCard.CardId.Equals("interrupt") || playCard.CardId.Equals("lighningBolt") || playCard.CardId.Equals("magicShield");

        if (!isExceptionCard)
            playCard.rtt = rtt;
        Debug.Log("[CFPTNetworkPlayerController] Playing outside card: " + cardId + " -- " + Id);
        PlayCard(playCard, true);
    }

    /// <summary>
    /// Plays a card from this player controller's hand
    /// </summary>
    /// <param name="cardId">Card id to be played</param>
    /// <param name="rtt">Applied rtt</param>
    public void PlayCard(string cardId, float rtt = 0f)
    {
        CFPTGameCard playCard = GetCardFromHand(cardId);

        // The same three ids keep their own rtt here too. GetCardFromHand returns null when the id
        // is not in hand; that null gets no rtt and PlayCard refuses it.
        bool isExceptionCard = playCard == null || playCard.CardId.Equals("interrupt") || playCard.CardId.Equals("lighningBolt") || playCard.CardId.Equals("magicShield");

        if (!isExceptionCard)
            playCard.rtt = rtt;
        Debug.Log("[CFPTNetworkPlayerController] PlayingCard: " + cardId + " -- " + Id);
        PlayCard(playCard, false);
    }

    /// <summary>
    /// Plays a card from this player controller's hand
    /// </summary>
    /// <param name="gameCard">Card to be played</param>
    /// <param name="forcePlay">Forces the card to be played</param>
    public void PlayCard(CFPTGameCard gameCard, bool forcePlay = false)
    {
        // forcePlay bypasses every CanPlayCard check, including mana, stun, liveness and card
        // state. The card is Reset first so it can be played again from any state.
        if (CanPlayCard(gameCard, forcePlay) || forcePlay)
        {
            // Interrupts already playing cards (if any)
            bool interrupted = InterruptPlayingCards();

            if (forcePlay)
            {
                gameCard.Reset();
            }

            // Plays the card
            gameCard.Play(forcePlay, interrupted);
            // Cost is taken after Play using CurrentCost at that moment, and the deduction is
            // clamped at 0 mana.
            ApplyMana(-gameCard.CurrentCost);
        }
        else
        {
            Debug.Log("[CFPTPlayerController] Cannot play this card: " + gameCard + " -- " + Id);
        }
    }

    /// <summary>
    /// Plays a card from the player controller's hand by its index
    /// </summary>
    /// <param name="index"></param>
    public void PlayCardByIndex(int index)
    {
        CFPTGameCard playCard = null;

        if (index >= 0 && Hand != null && Hand.Count > index)
        {
            playCard = Hand[index];

            if (CanPlayCard(playCard))
            {
                // Interrupts already playing cards (if any)
                bool interrupted = InterruptPlayingCards();

                playCard.Play(false, interrupted);
                ApplyMana(-playCard.CurrentCost);
            }
        }
    }

    /// <summary>
    /// Gets all cards being played
    /// </summary>
    protected int CalculatePlayedCards()
    {
        int playedCards = 0;

        List<CFPTGameCard> cards = Hand;
        // Only cards in the Hand list are counted, not every card on the scene.
        if (cards != null && cards.Count > 0)
        {
            foreach (CFPTGameCard card in cards)
            {
                if (card != null && card.State == CFPTGameCardState.Played)
                {
                    playedCards++;
                }
            }
        }

        return playedCards;
    }

    /// <summary>
    /// Interrupts already playing cards
    /// </summary>
    protected bool InterruptPlayingCards()
    {
        bool interrupted = false;

        List<CFPTGameCard> cards = Hand;
        if (cards != null && cards.Count > 0)
        {
            foreach (CFPTGameCard card in cards.ToArray())
            {
                if (card != null && card.State == CFPTGameCardState.Played)
                {
                    // Discards card
                    card.DestroyCard(true);
                    card.Discard();
                    interrupted = true;
                }
            }
        }

        return interrupted;
    }

    /// <summary>
    /// Gets all cards of this player controller on the scene
    /// </summary>
    public virtual List<CFPTGameCard> GetAllCards()
    {
        // Returns null rather than an empty list when this player has no cards on the scene, so
        // callers must check for null.
        List<CFPTGameCard> gameCards = null;
        CFPTGameCard[] cards = FindObjectsOfType<CFPTGameCard>();

        if (cards != null && cards.Length > 0)
        {
            foreach (CFPTGameCard card in cards)
            {
                if (card != null &&
                    card.PlayerController != null &&
                    card.PlayerController.Id.Equals(Id))
                {
                    if (gameCards == null)
                    {
                        gameCards = new List<CFPTGameCard>();
                    }

                    gameCards.Add(card);
                }
            }
        }

        return gameCards;
    }

    /// <summary>
    /// Searches for a specific card played on the match by it's id
    /// </summary>
    public virtual CFPTGameCard GetCardById(string cardId)
    {
        CFPTGameCard gameCard = null;
        if (!string.IsNullOrEmpty(cardId))
        {
            // Find all cards on the scene
            CFPTGameCard[] cards = FindObjectsOfType<CFPTGameCard>();

            if (cards != null && cards.Length > 0)
            {
                foreach (CFPTGameCard card in cards)
                {
                    if (card != null &&
                        card.PlayerController != null &&
                        card.PlayerController.Id.Equals(Id) &&
                        !string.IsNullOrEmpty(card.CardId) &&
                        cardId.Equals(card.CardId))
                    {
                        gameCard = card;
                        break;
                    }
                }
            }
        }

        return gameCard;
    }

    /// <summary>
    /// Gets opponent players based on this player id
    /// </summary>
    public List<CFPTPlayerController> GetOpponentPlayers()
    {
        // Syncs player and computer controllers
        List<CFPTPlayerController> opponentPlayers = new List<CFPTPlayerController>();

        Dictionary<int, CFPTPlayerController> playerControllers = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.PlayerControllers;
        // Opponents are every controller whose dictionary key differs from this Id cast to int.
        int playerId = (int)Id;
        foreach (int key in playerControllers.Keys)
        {
            if (key != playerId)
            {
                opponentPlayers.Add(playerControllers[key]);
            }
        }

        return opponentPlayers;
    }

    /// <summary>
    /// Gets the first opponent player in the list (we have only 1v1 matches)
    /// </summary>
    /// <returns></returns>
    public CFPTPlayerController GetOpponentPlayer()
    {
        CFPTPlayerController opponentPlayer = null;
        List<CFPTPlayerController> opponentPlayers = GetOpponentPlayers();

        if (opponentPlayers != null && opponentPlayers.Count > 0)
        {
            // With several opponents, the first in dictionary enumeration order is returned.
            opponentPlayer = opponentPlayers[0];
        }

        return opponentPlayer;
    }

    /// <summary>
    /// Gets all cards of a given state
    /// </summary>
    /// <param name="state"></param>
    public virtual List<CFPTGameCard> GetCardsByState(CFPTGameCardState state)
    {
        // The category passed is ignored, because lookCategory defaults to false, so cards of
        // every category are returned.
        return GetCardsByState(state, CFPTCardCategory.Spell);
    }

    /// <summary>
    /// Gets all cards of a given state
    /// </summary>
    /// <param name="state"></param>
    public virtual List<CFPTGameCard> GetCardsByState(CFPTGameCardState state, CFPTCardCategory category, bool lookCategory = false)
    {
        List<CFPTGameCard> gameCards = null;
        CFPTGameCard[] cards = FindObjectsOfType<CFPTGameCard>();

        if (cards != null && cards.Length > 0)
        {
            foreach (CFPTGameCard card in cards)
            {
                if (card != null &&
                    card.PlayerController != null &&
                    card.PlayerController.Id.Equals(Id) &&
                    card.State == state)
                {
                    if (!lookCategory || card.CardData.Category == category)
                    {
                        if (gameCards == null)
                        {
                            gameCards = new List<CFPTGameCard>();
                        }

                        gameCards.Add(card);
                    }
                }
            }
        }

        return gameCards;
    }

    /// <summary>
    /// Gets wether player can play this card or not
    /// </summary>
    /// <param name="gameCard"></param>
    /// <param name="forcedPlay"></param>
    public virtual bool CanPlayCard(CFPTGameCard gameCard, bool forcedPlay = false)
    {
        // CancelSelfSpells lifts the simultaneous-card limit. The count is taken before PlayCard
        // interrupts the played cards.
        bool cancelSelfSpells = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.CancelSelfSpells;

        return IsAlive &&
               IsGameRunning &&
               (CalculatePlayedCards() < MaxSimultaneousCards || cancelSelfSpells) &&
               gameCard != null &&
               gameCard.PlayerController != null &&
               gameCard.PlayerController.Id == Id &&
               Data != null &&
               Data.CurrentData != null &&
               gameCard.CurrentCost <= Data.CurrentData.Mana &&
               (forcedPlay ||
                (gameCard.State != CFPTGameCardState.Deployed &&
                 gameCard.State != CFPTGameCardState.Played)) &&
               (gameCard.CardData.Category != CFPTCardCategory.Creature || CanPlayCreature()) &&
               !IsStunned;
    }

    /// <summary>
    /// Calculates wether player can play a new creature or not
    /// </summary>
    /// <returns></returns>
    public bool CanPlayCreature()
    {
        bool result = false;

        List<CFPTGameCard> allCards = GetAllCards();
        int creatures = 0;

        if (allCards != null && allCards.Count > 0)
        {

            foreach (CFPTGameCard gameCard in allCards)
            {
                // Every creature of this player on the scene counts unless its state is the enum's
                // default value.
                if (gameCard != null &&
                    gameCard.CardData != null &&
                    gameCard.CardData.Category == CFPTCardCategory.Creature &&
                    gameCard.State != CFPTGameCardState.None)
                {
                    creatures++;
                }
            }
        }

        // Strictly below the limit: with a maximum of 2, a third creature is refused.
        result = creatures < MaxSimultaneousCreatures;

        return result;
    }

    /// <summary>
    /// Gets wether player can discard this card or not
    /// </summary>
    /// <param name="gameCard"></param>
    /// <param name="forcedPlay"></param>
    public virtual bool CanDiscardCard(CFPTGameCard gameCard, bool forcedPlay = false)
    {
        // && binds tighter than ||, so forcedPlay skips the mana-penalty check but IsAlive is
        // still required.
        return IsAlive &&
               (Data != null &&
                Data.CurrentData != null &&
                Data.CurrentData.DiscardManaPenalty <= Data.CurrentData.Mana ||
                forcedPlay);
    }

    /// <summary>
    /// Discards a card in player controller's hand
    /// </summary>
    /// <param name="cardId"></param>
    /// <param name="forcedPlay"></param>
    public void DiscardCard(string cardId, bool forcedPlay = false)
    {
        CFPTGameCard discardCard = GetCardFromHand(cardId);

        if (discardCard != null && CanDiscardCard(discardCard, forcedPlay))
        {
            discardCard.Discard();
        }
    }

    /// <summary>
    /// Discards a card from the player controller's hand by its index
    /// </summary>
    /// <param name="index"></param>
    public void DiscardCardByIndex(int index)
    {
        CFPTGameCard discardCard = null;

        if (index >= 0 && Hand != null && Hand.Count > index)
        {
            discardCard = Hand[index];

            if (discardCard != null)
            {
                discardCard.Discard();
            }
        }
    }

    /// <summary>
    /// Interrupts all cards this player controller is playing
    /// </summary>
    public void InterruptAllCards(bool hitPlayer = true)
    {
        // Only raises the event; the listeners do the actual interrupting.
        if (OnAllCardsInterrupted != null)
        {
            OnAllCardsInterrupted(this, hitPlayer);
        }
    }

    /// <summary>
    /// Draws a card from draw pile to hand
    /// </summary>
    /// <param name="handIndex"></param>
    public void DrawCard(int handIndex, bool tutorials = false)
    {
        // Inserts card on hand from draw pile
        InsertCardOnHandFromDrawPile(0, handIndex);

        // Updates weights on draw pile
        UpdateDrawPileWeights();

        // Adds new card to the draw pile
        AddNewCardToDrawPile();

        if (!tutorials)
        {
            // Sorts draw pile
            int drawPileNextIndex = GetNextDrawPileCardIndex();

            // Swap cards on logical pile
            CFPTGameCard firstDrawPile = DrawPile[0];
            DrawPile[0] = DrawPile[drawPileNextIndex];
            DrawPile[drawPileNextIndex] = firstDrawPile;

            // Swap cards on data
            CFPTPlayerControllerHandData.CFPTDrawPileCardData firstDrawPileData = Data.Hand.DrawPile[0];
            Data.Hand.DrawPile[0] = Data.Hand.DrawPile[drawPileNextIndex];
            Data.Hand.DrawPile[drawPileNextIndex] = firstDrawPileData;
        }

        NotifyOnHandChanged();
        NotifyOnDrawPileChanged();
    }

    /// <summary>
    /// Stuns or unstuns player
    /// </summary>
    /// <param name="stunned"></param>
    public void Stun(bool stunned)
    {
        IsStunned = stunned;
    }

    /// <summary>
    /// Resets the deployment time for all cards on played state
    /// </summary>
    public void ResetAllCardsDeployTime()
    {
        if (Hand != null && Hand.Count > 0)
        {
            foreach (CFPTGameCard gameCard in Hand)
            {
                if (gameCard != null && gameCard.State == CFPTGameCardState.Played)
                {
                    gameCard.ResetDeployTime();
                }
            }

            // The event fires only when the hand has cards, even if none of them was in Played
            // state.
            if (OnResetAllCardsDeployTime != null)
            {
                OnResetAllCardsDeployTime(this);
            }
        }
    }
    #endregion

    #region Player Attributes

    /// <summary>
    /// Applies damage on the player
    /// </summary>
    /// <param name="action"></param>
    /// <param name="damage"></param>
    public void ApplyDamage(CFPTGameAction action, float damage, bool applyArmor = true)
    {
        if (Data != null && Data.CurrentData != null)
        {
            // appliedDamage fx
            float appliedDamage = damage;

            // First let's try absorbing the damage (most common on special items).
            if (Data.CurrentData.DamageAbsortion > 0)
            {
                // Calculate how much damage will be absorbed
                float absorbedDamage = appliedDamage * Data.CurrentData.DamageAbsortion;

                // Update the appliedDamage based on the absorbed damage
                appliedDamage -= absorbedDamage;

                // Notifies on damage absorbed event
                if (OnDamageAbsorbed != null)
                {
                    OnDamageAbsorbed(this, action, absorbedDamage);
                }
            }

            // With applyArmor false, only absorption reduces the hit.
            if (applyArmor)
            {
                // Subtracts armor from the appliedDamage
                appliedDamage -= Data.CurrentData.Armor;
            }
            // When absorption and armor cover the whole hit, appliedDamage can be zero or negative
            // and health is untouched.
            if (appliedDamage > 0)
            {
                // Applies appliedDamage to player
                ApplyHealth(-appliedDamage);
            }

            // Notifies on damage taken event
            if (OnDamaged != null)
            {
                // Listeners get both the raw damage and the final appliedDamage, which may be
                // negative.
                OnDamaged(this, action, damage, appliedDamage);
            }
        }
    }

    /// <summary>
    /// Applies armor on player
    /// </summary>
    /// <param name="armor"></param>
    public void ApplyArmor(float armor)
    {
        if (Data != null && Data.CurrentData != null)
        {
            Data.CurrentData.Armor += armor;

            // Checks for bounds
            if (Data.CurrentData.Armor > Data.MaxData.Armor)
            {
                Data.CurrentData.Armor = Data.MaxData.Armor;
            }
            else if (Data.CurrentData.Armor < 0)
            {
                Data.CurrentData.Armor = 0;
            }
        }
    }

    /// <summary>
    /// Applies health on player
    /// </summary>
    /// <param name="health"></param>
    public void ApplyHealth(float health)
    {
        if (Data != null && Data.CurrentData != null)
        {
            Data.CurrentData.Health += health;

            // Checks for bounds
            if (Data.CurrentData.Health > Data.MaxData.Health)
            {
                Data.CurrentData.Health = Data.MaxData.Health;
            }
            else if (Data.CurrentData.Health < 0)
            {
                Data.CurrentData.Health = 0;
            }
        }
    }

    /// <summary>
    /// Applied mana on player
    /// </summary>
    /// <param name="mana"></param>
    public void ApplyMana(float mana)
    {
        if (Data != null && Data.CurrentData != null)
        {
            Data.CurrentData.Mana += mana;

            // Checks for bounds
            if (Data.CurrentData.Mana > Data.MaxData.Mana)
            {
                Data.CurrentData.Mana = Data.MaxData.Mana;
            }
            else if (Data.CurrentData.Mana < 0)
            {
                Data.CurrentData.Mana = 0;
            }
        }
    }
    #endregion

    #region Hand/Deck

    /// <summary>
    /// Changes player hand size
    /// </summary>
    /// <param name="newHandSize"></param>
    public void ChangeHandSize(int newHandSize)
    {
        if (Data != null && Data.CurrentData != null)
        {
            // Setting the size is followed by FillHand, which grows or shrinks the hand to fit.
            Data.CurrentData.HandSize = newHandSize;
            FillHand();
        }
    }

    /// <summary>
    /// Changes the draw pile size
    /// </summary>
    /// <param name="newPileSize"></param>
    public void ChangeDrawPileSize(int newPileSize)
    {
        if (Data != null && Data.CurrentData != null)
        {
            Data.CurrentData.DrawPileSize = newPileSize;
            FillDrawPile();
        }
    }

    /// <summary>
    /// Fills the draw pile based on draw pile size
    /// </summary>
    public void FillDrawPile()
    {
        if (Data != null && Data.Hand != null)
        {
            if (Data.Hand.DrawPile == null)
            {
                Data.Hand.DrawPile = new List<CFPTPlayerControllerHandData.CFPTDrawPileCardData>();
            }
            int current = Data.Hand.DrawPile.Count;
            int final = Data.CurrentData.DrawPileSize;

            // The pile is never smaller than 4. A smaller requested size is raised and written
            // back, for example 2 becomes 4.
            if (final < 4)
            {
                final = 4;
                Data.CurrentData.DrawPileSize = final;
            }

            if (current < final)
            {
                for (int i = current; i < final; ++i)
                {
                    AddNewCardToDrawPile();
                }
            }
            else if (final < current)
            {
                // Example: 7 cards with a size of 5 gives an excess of 2, so the last two cards
                // are removed.
                int excess = current - final;
                for (int i = 0; i < excess; ++i)
                {
                    // Trimming removes from the end of the pile data, one card at a time by id.
                    CFPTPlayerControllerHandData.CFPTDrawPileCardData cardDataToRemove = Data.Hand.DrawPile[Data.Hand.DrawPile.Count - 1];
                    RemoveCardFromDrawPile(cardDataToRemove.Id);
                }
            }
        }
        else
        {
            Debug.LogWarning("[" + GetType().Name + "] There is no hand data");
        }
    }

    /// <summary>
    /// Fills player hand
    /// </summary>
    public void FillHand(bool firstFill = false)
    {
        if (Data != null && Data.Hand != null)
        {
            if (Data.Hand.Cards == null)
            {
                Data.Hand.Cards = new List<string>();
            }

            bool tutorial = !Singleton<CFPTTutorialManagerImpl>.Instance.AllTutorialsCompleted();
            // Only the first fill during an unfinished tutorial run gets a scripted pile. With 0
            // completed tutorials the pile is one set of four cards, with 1–3 it is another, and
            // with more it is the normal random fill.
            if (firstFill && tutorial && PlayerData != null && PlayerData.CompletedTutorials != null)
            {
                int completedTutorialsCount = PlayerData.CompletedTutorials.Count;
                // The pile is cleared only for the scripted cases, so their fixed cards are the
                // whole pile.
                if (completedTutorialsCount <= 3)
                {
                    DrawPile = new List<CFPTGameCard>();
                    Data.Hand.DrawPile = new List<CFPTPlayerControllerHandData.CFPTDrawPileCardData>();
                }
                if (completedTutorialsCount <= 0)
                {
                    AddCardToDrawPile("fireball");
                    AddCardToDrawPile("addMana");
                    AddCardToDrawPile("health");
                    AddCardToDrawPile("poison");
                }
                else if (completedTutorialsCount <= 3)
                {
                    AddCardToDrawPile("magicShield");
                    AddCardToDrawPile("fireball");
                    AddCardToDrawPile("addMana");
                    AddCardToDrawPile("health");
                }
                else
                {
                    FillDrawPile();
                }

                // The scripted start always begins with 4 mana, whatever mana was loaded.
                Data.CurrentData.Mana = 4;
            }

            int current = Data.Hand.Cards.Count;
            int final = Data.CurrentData.HandSize;

            if (current < final)
            {
                for (int i = current; i < final; ++i)
                {
                    // The tutorial flag is passed through so DrawCard keeps the fixed draw order.
                    DrawCard(i, tutorial);
                }
            }
            else if (final < current)
            {
                int excess = current - final;
                for (int i = 0; i < excess; ++i)
                {
                    // Excess slots are taken off the end of both lists, so the hand shrinks to
                    // its size.
                    Data.Hand.Cards.RemoveAt(Data.Hand.Cards.Count - 1);
                    Hand.RemoveAt(Hand.Count - 1);
                }
                NotifyOnHandChanged();
            }
            else
            {
                for (int i = 0; i < final; ++i)
                {
                    string card = Data.Hand.Cards[i];
                    if (string.IsNullOrEmpty(card))
                    {
                        DrawCard(i, tutorial);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called when this player controller joins the match
    /// </summary>
    public virtual void Joined()
    {
        if (OnPlayerJoined != null)
        {
            OnPlayerJoined(this);
        }
    }

    /// <summary>
    /// Gets card on hand by its card id
    /// </summary>
    /// <param name="cardId"></param>
    /// <returns></returns>
    protected CFPTGameCard GetCardFromHand(string cardId)
    {
        CFPTGameCard gameCard = null;

        if (Hand != null && Hand.Count > 0 && !string.IsNullOrEmpty(cardId))
        {
            foreach (CFPTGameCard card in Hand)
            {
                if (card != null &&
                    !string.IsNullOrEmpty(card.CardId) &&
                    card.CardId.Equals(cardId))
                {
                    gameCard = card;
                    break;
                }
            }
        }

        return gameCard;
    }

    /// <summary>
    /// Gets card on draw pilje by its card id
    /// </summary>
    /// <param name="cardId"></param>
    /// <returns></returns>
    protected CFPTGameCard GetCardFromDrawPile(string cardId)
    {
        CFPTGameCard gameCard = null;

        if (DrawPile != null && DrawPile.Count > 0 && !string.IsNullOrEmpty(cardId))
        {
            foreach (CFPTGameCard card in DrawPile)
            {
                if (card != null &&
                    !string.IsNullOrEmpty(card.CardId) &&
                    card.CardId.Equals(cardId))
                {
                    gameCard = card;
                    break;
                }
            }
        }

        return gameCard;
    }

    /// <summary>
    /// Get next draw pile card index
    /// </summary>
    /// <returns></returns>
    protected int GetNextDrawPileCardIndex()
    {
        // 0 is the fallback when there is no draw-pile data or no entry is picked, so DrawCard
        // then swaps index 0 with itself.
        int result = 0;

        if (Data != null && Data.Hand != null && Data.Hand.DrawPile != null && Data.Hand.DrawPile.Count > 0)
        {
            float totalWeight = 0;
            foreach (CFPTPlayerControllerHandData.CFPTDrawPileCardData drawPileCard in Data.Hand.DrawPile)
            {
                if (drawPileCard != null)
                {
                    totalWeight += drawPileCard.Weight;
                }
            }

            // Weighted pick over the draw pile. rnd falls in [0, totalWeight) and the first entry
            // whose running weight exceeds it wins. With weights 1 and 3 the total is 4, so rnd <
            // 1 picks index 0 (a 25% chance) and 1 ≤ rnd < 4 picks index 1. Null entries add no
            // weight and are skipped. If every weight is zero, nothing matches and the result
            // stays 0.
            float rnd = UnityEngine.Random.Range(0f, totalWeight);
            float weight = 0;
            for (int i = 0, imax = Data.Hand.DrawPile.Count; i < imax; ++i)
            {
                CFPTPlayerControllerHandData.CFPTDrawPileCardData drawPileCard = Data.Hand.DrawPile[i];
                if (drawPileCard != null)
                {
                    weight += drawPileCard.Weight;
                    if (rnd < weight)
                    {
                        result = i;
                        break;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Inserts card on hand from draw pile
    /// </summary>
    /// <param name="drawPileIndex"></param>
    /// <param name="handIndex"></param>
    /// <param name="removeFromDrawPileAfterInserting"></param>
    protected void InsertCardOnHandFromDrawPile(int drawPileIndex, int handIndex, bool removeFromDrawPileAfterInserting = true)
    {
        if (drawPileIndex >= 0 &&
            handIndex >= 0 &&
            DrawPile != null &&
            DrawPile.Count > drawPileIndex &&
            Hand != null &&
            Hand.Count >= handIndex)
        {
            CFPTGameCard card = DrawPile[drawPileIndex];
            if (card != null)
            {
                // While the hand is below HandSize the card is appended. Once it is full, the slot
                // at handIndex is overwritten. The check allows handIndex == Hand.Count so that
                // appending is possible.
                if (Hand.Count < Data.CurrentData.HandSize)
                {
                    Hand.Add(card);
                    // Hand and Data.Hand.Cards are updated together and must stay index-aligned.
                    Data.Hand.Cards.Add(card.CardId);
                }
                else
                {
                    Hand[handIndex] = card;
                    Data.Hand.Cards[handIndex] = card.CardId;
                }
            }

            // RemoveAt is done on both parallel lists with the same index to keep them aligned.
            if (removeFromDrawPileAfterInserting)
            {
                DrawPile.RemoveAt(drawPileIndex);
                Data.Hand.DrawPile.RemoveAt(drawPileIndex);
            }
        }
    }

    /// <summary>
    /// Adds a new card to the draw pile
    /// </summary>
    protected void AddNewCardToDrawPile()
    {
        CFPTGameCard gameCard = Singleton<CFPTGameCardProviderImpl>.Instance.GetNewCard(this);
        if (gameCard != null)
        {
            DrawPile.Add(gameCard);
            // The card is added to both parallel lists so their indexes stay matched.
            Data.Hand.AddDrawPileCard(gameCard.CardId);
            NotifyOnDrawPileChanged();
        }
    }

    /// <summary>
    /// Adds a given card to the draw pile
    /// </summary>
    protected void AddCardToDrawPile(string cardId)
    {
        CFPTGameCard gameCard = Singleton<CFPTGameCardProviderImpl>.Instance.GetCard(cardId, this);
        if (gameCard != null)
        {
            DrawPile.Add(gameCard);
            Data.Hand.AddDrawPileCard(gameCard.CardId);
            NotifyOnDrawPileChanged();
        }
    }

    /// <summary>
    /// Updates all drawpile weights
    /// </summary>
    protected void UpdateDrawPileWeights()
    {
        if (Data != null && Data.Hand != null)
        {
            Data.Hand.UpdateDrawPileWeights();
        }
    }

    /// <summary>
    /// Removes a card from player hand by its card id
    /// </summary>
    protected void RemoveCardFromHand(string cardId)
    {
        if (!string.IsNullOrEmpty(cardId))
        {
            // Removes from data
            List<string> handData = Data.Hand.Cards;
            int index = handData.IndexOf(cardId);
            if (index >= 0)
            {
                // The slot is blanked rather than removed, so hand positions and list counts are
                // kept. FillHand later redraws blank slots in place.
                handData[index] = string.Empty;
            }

            // Removes from cards
            index = -1;
            for (int i = 0, n = Hand.Count; i < n; ++i)
            {
                CFPTGameCard card = Hand[i];
                if (card != null && card.CardId.Equals(cardId))
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                // A null slot mirrors the blanked id in Data.Hand.Cards. Only the first card with
                // this id is cleared.
                Hand[index] = null;
            }

            // Notifies changes
            NotifyOnHandChanged();
        }
    }

    /// <summary>
    /// Removes card from draw pile based on its card id
    /// </summary>
    /// <param name="cardId"></param>
    protected void RemoveCardFromDrawPile(string cardId)
    {
        if (!string.IsNullOrEmpty(cardId))
        {
            // Removes from data
            if (Data != null && Data.Hand != null)
            {
                // The data entry is removed by id, while the logical list drops its first card
                // with that id.
                Data.Hand.RemoveCardFromDrawPile(cardId);
            }

            // Removes from logical list
            int index = -1;
            for (int i = 0, n = DrawPile.Count; i < n; ++i)
            {
                CFPTGameCard card = DrawPile[i];
                if (card != null && card.CardId.Equals(cardId))
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                DrawPile.RemoveAt(index);
            }

            // Notifies changes
            NotifyOnDrawPileChanged();
        }
    }

    /// <summary>
    /// Called when hand changes
    /// </summary>
    protected virtual void NotifyOnHandChanged()
    {
        if (OnHandChanged != null)
        {
            OnHandChanged(this);
        }
    }

    /// <summary>
    /// Called when draw pile changes
    /// </summary>
    protected virtual void NotifyOnDrawPileChanged()
    {
        if (OnDrawPileChanged != null)
        {
            OnDrawPileChanged(this);
        }
    }

    #endregion

    #region Inventory

    /// <summary>
    /// Gets current selected deck id
    /// </summary>
    /// <returns></returns>
    public string GetSelectedDeckId()
    {
        string deckId = null;

        if (PlayerData != null && PlayerData.Setup != null)
        {
            deckId = PlayerData.Setup.Deck;
        }

        return deckId;
    }

    /// <summary>
    /// Get current selected deck data
    /// </summary>
    /// <returns></returns>
    public CFPTDeckData GetSelectedDeckData()
    {
        return GetDeckData(GetSelectedDeckId());
    }

    public CFPTDeckData GetDeckData(string deckId)
    {
        CFPTDeckData deckData = null;

        // A null or empty deck id, or missing inventory, yields null.
        if (!string.IsNullOrEmpty(deckId) &&
            PlayerData != null &&
            PlayerData.Inventory != null)
        {
            deckData = PlayerData.Inventory.GetDeck(deckId);
        }

        return deckData;
    }

    #endregion

    #region Character State

    /// <summary>
    /// Plays an animation on this character
    /// </summary>
    /// <param name="trigger"></param>
    public void PlayCharacterAnimation(string trigger)
    {
        if (CurrentGameCharacter != null &&
            !string.IsNullOrEmpty(trigger))
        {
            CurrentGameCharacter.PlayAnimation(trigger);
        }
    }

    /// <summary>
    /// Adds a new character state to this player controller
    /// </summary>
    /// <param name="newState">The new state to be added</param>
    /// <param name="sourceId">The source id of the effect so we can remove it later</param>
    public void AddNewCharacterState(CFPTCharacterState newState, string sourceId)
    {
        if (ActiveStates == null)
        {
            ActiveStates = new List<CFPTActiveStateData>();
        }

        // Each call adds an entry, so the same sourceId can be active more than once.
        if (ActiveStates != null)
        {
            CFPTActiveStateData data = new CFPTActiveStateData();
            data.Id = sourceId;
            data.CharacterState = newState;
            ActiveStates.Add(data);

            // Notifies on new character state added
            if (OnNewCharacterStateAdded != null)
            {
                OnNewCharacterStateAdded(this, data);
            }
        }
    }

    /// <summary>
    /// Removes a character state from this player controller
    /// </summary>
    /// <param name="sourceId"></param>
    public void RemoveCharacterState(string sourceId)
    {
        if ((ActiveStates != null) && (ActiveStates.Count > 0))
        {
            // Only the first entry with this sourceId is removed. Breaking right after Remove
            // avoids continuing a foreach over a changed list. Listeners are told before the entry
            // is removed.
            foreach (CFPTActiveStateData data in ActiveStates)
            {
                // data.Id is dereferenced, so each state added needs a non-null sourceId.
                if (data != null && (data.Id.Equals(sourceId)))
                {
                    // Notifies on character state removed
                    if (OnCharacterStateRemoved != null)
                    {
                        OnCharacterStateRemoved(this, data);
                    }

                    ActiveStates.Remove(data);
                    break;
                }
            }
        }
    }

    #endregion

    #region Callbacks

    /// <summary>
    /// Called when some player dies
    /// </summary>
    /// <param name="playerController"></param>
    protected virtual void CFPTGameMode_OnPlayerDead(CFPTPlayerController playerController)
    {
        // Every controller receives every death. The opponent's death makes this one win, and its
        // own death leads to Die, whose guard makes repeat calls no-ops.
        if (playerController != null)
        {
            PlayerControllerId playerControllerId = playerController.Id;
            // Checks wether there is really a winner (meaning the opponent died)
            if (playerControllerId != Id)
            {
                Win();
            }
            else
            {
                Die();
            }
        }
    }

    /// <summary>
    /// Called when player discards a card
    /// </summary>
    /// <param name="gameCard"></param>
    protected virtual void CFPTGameCard_OnGameCardDiscarded(CFPTGameCard gameCard)
    {
        // Mana is checked again here because discards arriving through the event do not all pass
        // CanDiscardCard. Cards of other players are ignored, but the warning is logged for any
        // discard made while this player lacks mana.
        if (Data.CurrentData.Mana >= Data.CurrentData.DiscardManaPenalty)
        {
            if (gameCard != null &&
                gameCard.PlayerController != null &&
                gameCard.PlayerController.Id == Id)
            {
                // Order matters: the penalty is paid, the slot is blanked, and then FillHand
                // redraws into that same slot.
                ApplyMana(-Data.CurrentData.DiscardManaPenalty);
                RemoveCardFromHand(gameCard.CardId);
                FillHand();
            }
        }
        else
        {
            Debug.LogWarning("[CFPTPlayerController] You cannot discard this card because you don't have enough mana.");
        }
    }

    /// <summary>
    /// Called when player deploys a card
    /// </summary>
    /// <param name="gameCard"></param>
    protected virtual void CFPTGameCard_OnGameCardDeployed(CFPTGameCard gameCard)
    {
        if (gameCard != null &&
            gameCard.PlayerController != null &&
            gameCard.PlayerController.Id == Id)
        {
            // Deployed cards leave the hand and their slot is refilled. No mana is charged here
            // because PlayCard already paid the cost.
            RemoveCardFromHand(gameCard.CardId);
            FillHand();
        }
    }

    /// <summary>
    /// Called when player cancels a card
    /// </summary>
    /// <param name="gameCard"></param>
    protected virtual void CFPTGameCard_OnGameCardCancelled(CFPTGameCard gameCard)
    {
        if (gameCard != null &&
            gameCard.PlayerController != null &&
            gameCard.PlayerController.Id == Id)
        {
            RemoveCardFromHand(gameCard.CardId);
            FillHand();
        }
    }
    #endregion
}
