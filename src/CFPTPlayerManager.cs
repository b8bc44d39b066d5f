using UnityEngine;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Shared access point. Callers reach the implementation through
/// Singleton&lt;CFPTPlayerManagerImpl&gt;.Instance.
/// </summary>
public class CFPTPlayerManager : Singleton<CFPTPlayerManagerImpl>
{
}

/// <summary>
/// CFPTPlayerManagerImpl is a singleton class used to manage the player data.
/// </summary>
public class CFPTPlayerManagerImpl : PlayerManager<CFPTPlayerData>
{
    #region --- EVENTS

    public static event Action<CFPTPlayerData> OnPlayerDataChanged;
    public static event Action OnNewDeckConfigurationSaved;
    public static event Action<CFPTPlayerChestData, CFPTChestData> OnNewChestAddedToInventory;
    public static event Action<string> OnCardUpgraded;
    public static event Action OnPlayerReachNewLevel;
    #endregion

    #region --- MEMBERS
    /// <summary>
    /// Number of chest slots. Slot ids run from 0 to 3.
    /// </summary>
    public const int MAX_CHESTS_AMOUNT = 4;
    #endregion

    #region --- METHODS

    /// <summary>
    /// Initializes the player manager.
    /// </summary>
    /// <param name="forceInit">If true, the player will be forced to initialize.</param>
    public override void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            Player = null;
        }

        base.Init(forceInit);
    }

    /// <summary>
    /// Loads the player data from PlayerPrefs or the data manager.
    /// </summary>
    protected override void LoadPlayerData()
    {
        string playerData = PlayerPrefs.GetString("PlayerData");
        if (!string.IsNullOrEmpty(playerData))
        {
            Player = JsonUtility.FromJson<CFPTPlayerData>(playerData);
        }
        else
        {
            Player = null;
        }

        // If player is null gets the player from the data manager
        if (Player == null)
        {
            CFPTPlayerData playerFromDataManager = Singleton<CFPTDataManagerImpl>.Instance.GetPlayer("localPlayerId");
            if (playerFromDataManager != null)
            {
                // Round-trips through JSON so the player gets its own copy, and edits do not touch
                // the data manager's entry.
                Player = JsonUtility.FromJson<CFPTPlayerData>(JsonUtility.ToJson(playerFromDataManager));
                Player.Nickname = Singleton<CFPTDataManagerImpl>.Instance.GetRandomGuestName();
            }
        }

        if (Player == null)
        {
            Player = new CFPTPlayerData();
        }

        SavePlayerData();
    }

    /// <summary>
    /// Saves the player data to PlayerPrefs.
    /// </summary>
    public override void SavePlayerData()
    {
        if (Player != null)
        {
            string playerDataToSave = JsonUtility.ToJson(Player);
            PlayerPrefs.SetString("PlayerData", playerDataToSave);
            NotifyPlayerDataChanged();
        }
    }

    /// <summary>
    /// Retrieves the custom properties of the current player.
    /// </summary>
    /// <returns>A Hashtable containing the custom properties of the current player.</returns>
    public Hashtable GetCustomProperties()
    {
        Hashtable customProperties = null;

        CFPTPlayerData playerData = Player;
        if (playerData != null)
        {
            customProperties = new Hashtable();
            customProperties.Add("playerdata", JsonUtility.ToJson(playerData));
        }

        return customProperties;
    }
    #region --- CARD OPERATIONS

    /// <summary>
    /// Gets the player's card data for the given card ID.
    /// </summary>
    /// <param name="cardId">The ID of the card to get data for.</param>
    /// <returns>The CFPTPlayerCardData for the given card ID.</returns>
    public CFPTPlayerCardData GetPlayerCard(string cardId)
    {
        CFPTPlayerCardData playerCard = null;
        if (!string.IsNullOrEmpty(cardId) && Player != null && Player.Inventory != null)
        {
            playerCard = Player.Inventory.GetCard(cardId);
        }

        return playerCard;
    }

    /// <summary>
    /// Gets the level of a player's card.
    /// </summary>
    /// <param name="cardId">The ID of the card.</param>
    /// <returns>The level of the card.</returns>
    public int GetPlayerCardLevel(string cardId)
    {
        int cardLevel = 0;
        if (!string.IsNullOrEmpty(cardId))
        {
            CFPTPlayerCardData playerCardData = GetPlayerCard(cardId);
            if (playerCardData != null)
            {
                cardLevel = playerCardData.Level;
            }
        }

        return cardLevel;
    }

    #endregion

    #region --- DECK OPERATIONS

    /// <summary>
    /// Gets the deck data for the currently selected deck.
    /// </summary>
    /// <returns>The deck data for the currently selected deck.</returns>
    public CFPTDeckData GetSelectedDeckData()
    {
        CFPTDeckData deckData = null;
        if (Player != null && Player.Setup != null)
        {
            deckData = GetDeckData(Player.Setup.Deck);
        }

        return deckData;
    }

    /// <summary>
    /// Retrieves the deck data for the given deck ID.
    /// </summary>
    /// <param name="deckId">The ID of the deck to retrieve.</param>
    /// <returns>The deck data for the given deck ID.</returns>
    public CFPTDeckData GetDeckData(string deckId)
    {
        CFPTDeckData deckData = null;
        if (!string.IsNullOrEmpty(deckId) && Player != null && Player.Inventory != null)
        {
            deckData = Player.Inventory.GetDeck(deckId);
        }

        return deckData;
    }

    /// <summary>
    /// Sets the player's deck configuration.
    /// </summary>
    /// <param name="deckId">The ID of the deck to set the configuration for.</param>
    /// <param name="cards">The list of cards to set as the deck configuration.</param>
    public void SetDeckConfiguration(int deckId, List<string> cards)
    {
        if (cards != null && cards.Count > 0)
        {
            Player.Inventory.OwnedDecks[deckId].Cards = cards;
            SavePlayerData();

            if (OnNewDeckConfigurationSaved != null)
            {
                OnNewDeckConfigurationSaved();
            }
        }
    }
        #endregion

    #region --- PLAYER LEVEL OPERATIONS

    /// <summary>
    /// Gets the player's level data for the current player level.
    /// </summary>
    /// <returns>The player's level data for the current player level.</returns>
    public CFPTPlayerLevelData GetCurrentPlayerLevelData()
    {
        return Player != null ? GetPlayerLevelData(Player.Level) : null;
    }

    /// <summary>
    /// Gets the amount of experience needed to reach the next level of the current player.
    /// </summary>
    /// <returns>The amount of experience needed to reach the next level of the current player.</returns>
    public float GetExperienceToNextCurrentPlayerLevel()
    {
        return Player != null ? GetExperienceToNextPlayerLevel(Player.Level) : 0.0f;
    }

    /// <summary>
    /// Retrieves the CFPTPlayerLevelData for the specified level.
    /// </summary>
    /// <param name="level">The level of the player.</param>
    /// <returns>The CFPTPlayerLevelData for the specified level.</returns>
    public CFPTPlayerLevelData GetPlayerLevelData(int level)
    {
        return Singleton<CFPTDataManagerImpl>.Instance.GetPlayerLevel(level);
    }

    /// <summary>
    /// Gets the experience required to reach the next level of a player.
    /// </summary>
    /// <param name="level">The level of the player.</param>
    /// <returns>The experience required to reach the next level of the player.</returns>
    public float GetExperienceToNextPlayerLevel(int level)
    {
        CFPTPlayerLevelData playerLevelData = GetPlayerLevelData(level);
        return playerLevelData != null ? playerLevelData.ExperienceToNextLevel : 0.0f;
    }
    #endregion

    #region --- ECONOMY OPERATIONS

    /// <summary>
    /// Gets the player's economy data.
    /// </summary>
    /// <returns>The player's economy data.</returns>
    public CFPTPlayerEconomyData GetEconomyData()
    {
        return Player.Economy;
    }
    #endregion

    #region --- ARENA OPERATIONS

    /// <summary>
    /// Retrieves the player's arena data for the specified arena ID.
    /// </summary>
    /// <param name="arenaId">The ID of the arena to retrieve data for.</param>
    /// <returns>The player's arena data for the specified arena ID, or null if not found.</returns>
    public CFPTPlayerArenaData GetPlayerArenaData(string arenaId)
    {
        CFPTPlayerArenaData arenaData = null;
        if (Player.PlayerArenas != null && Player.PlayerArenas.Count > 0 && !string.IsNullOrEmpty(arenaId))
        {
            foreach (var item in Player.PlayerArenas)
            {
                if (item != null && item.ArenaId.Equals(arenaId))
                {
                    arenaData = item;
                    break;
                }
            }
        }

        return arenaData;
    }

    /// <summary>
    /// Gets the ID of the arena associated with the player.
    /// </summary>
    /// <returns>The ID of the arena associated with the player.</returns>
    public string GetPlayerArenaId()
    {
        string arenaId = string.Empty;
        if (Player.PlayerArenas != null && Player.PlayerArenas.Count > 0)
        {
            arenaId = Player.PlayerArenas[Player.PlayerArenas.Count - 1].ArenaId;
        }
        
        return arenaId;
    }

    /// <summary>
    /// Gets the amount of points a player has obtained in a given arena.
    /// </summary>
    /// <param name="arenaId">The ID of the arena to get the points from.</param>
    /// <returns>The amount of points the player has obtained in the given arena.</returns>
    public int GetPlayerArenaPointsObtained(string arenaId)
    {
        int pointsObtained = 0;
        CFPTPlayerArenaData playerArenaData = GetPlayerArenaData(arenaId);
        if (playerArenaData != null)
        {
            pointsObtained = playerArenaData.PointsObtained;
        }

        return pointsObtained;
    }

    /// <summary>
    /// Retrieves the most recently played arena ID.
    /// </summary>
    /// <returns>The most recently played arena ID.</returns>
    public string GetLastPlayerArenaId()
    {
        return !string.IsNullOrEmpty(Player.LastPlayedArena) ? Player.LastPlayedArena : string.Empty;
    }

    /// <summary>
    /// Adds points to a player's arena data.
    /// </summary>
    /// <param name="arenaId">The arena ID.</param>
    /// <param name="pointsToAdd">The points to add.</param>
    public void AddPlayerArenaPoints(string arenaId, int pointsToAdd)
    {
        if (!string.IsNullOrEmpty(arenaId))
        {
            CFPTPlayerArenaData playerArenaData = GetPlayerArenaData(arenaId);
            CFPTArenaData arenaData = Singleton<CFPTArenaManagerImpl>.Instance.GetArenaData(arenaId);
            if (playerArenaData != null && arenaData != null)
            {
                // Checked before adding, so the flag marks that the pool was already full when
                // this call began.
                if (playerArenaData.PointsObtained == arenaData.PointsPoolSize)
                {
                    PlayerPrefs.SetString("ArenaPoolSizeComplete", arenaId);
                }

                Player.Points += pointsToAdd;
                playerArenaData.PointsObtained += pointsToAdd;

                if (Player.Points < 0)
                {
                    Player.Points = 0;
                }

                if (playerArenaData.PointsObtained < 0)
                {
                    playerArenaData.PointsObtained = 0;
                }

                if (playerArenaData.PointsObtained > arenaData.PointsPoolSize && arenaData.PointsPoolSize > 0)
                {
                    playerArenaData.PointsObtained = arenaData.PointsPoolSize;
                }
            }
        }

        SavePlayerData();
    }

    /// <summary>
    /// Checks the player's arenas to see if they are eligible to unlock them.
    /// </summary>
    public void CheckPlayerArenas()
    {
        List<CFPTArenaData> arenaDatas = Singleton<CFPTDataManagerImpl>.Instance.GetArenas();
        if (arenaDatas != null && arenaDatas.Count > 0)
        {
            foreach (CFPTArenaData arenaData in arenaDatas)
            {
                if (arenaData != null)
                {
                    if (Player.Points >= arenaData.AccesRequirementData.MinPoints && GetPlayerArenaData(arenaData.Id) == null)
                    {
                        CFPTPlayerArenaData newPlayerArena = new CFPTPlayerArenaData();
                        newPlayerArena.ArenaId = arenaData.Id;
                        Player.PlayerArenas.Add(newPlayerArena);
                    }
                    else if (Player.Points < arenaData.AccesRequirementData.MinPoints && GetPlayerArenaData(arenaData.Id) != null)
                    {
                        Player.PlayerArenas.Remove(GetPlayerArenaData(arenaData.Id));
                    }
                }
            }
        }
    }
    #endregion

    #region --- INVENTORY OPERATIONS

    /// <summary>
    /// Adds a card to the player's inventory and to the selected deck if it has room for it.
    /// </summary>
    /// <param name="cardId">The ID of the card to add.</param>
    /// <param name="amount">The amount of cards to add.</param>
    public void AddCardToInventory(string cardId, int amount)
    {
        Player.Inventory.AddCardToInventory(cardId, amount);
        CFPTDeckData selectedDeck = GetSelectedDeckData();
        if (selectedDeck != null && selectedDeck.Cards != null && selectedDeck.Cards.Count < 8 && !selectedDeck.Cards.Contains(cardId))
        {
            selectedDeck.Cards.Add(cardId);
        }
    }
    #endregion

    #region --- CHEST OPERATIONS

    /// <summary>
    /// Adds a new chest to the player's inventory.
    /// </summary>
    /// <param name="rewardData">The reward data for the chest.</param>
    public void AddChestToInventory(CFPTRewardData rewardData)
    {
        if (rewardData != null && CanAddNewChest())
        {
            Singleton<CFPTChestManagerImpl>.Instance.Init();

            CFPTChestData chestData = null;

            // A stored AllTutorialComplete of 0 forces tutorial chests, even if the manager
            // reports that all tutorials are completed.
            bool tutorialNotCompleted = !Singleton<CFPTTutorialManagerImpl>.Instance.AllTutorialsCompleted() || PlayerPrefs.GetInt("AllTutorialComplete", -1) == 0;
            if (tutorialNotCompleted && Player.CompletedTutorials != null)
            {
                int tutorialCompleted = Player.CompletedTutorials.Count;
                string tutorialChestId = string.Empty;
                if (tutorialCompleted <= 1)
                {
                    tutorialChestId = "Tutorial01Chest";
                }
                else if (tutorialCompleted <= 4)
                {
                    tutorialChestId = "Tutorial02Chest";
                }

                if (!string.IsNullOrEmpty(tutorialChestId))
                {
                    chestData = Singleton<CFPTChestManagerImpl>.Instance.GetChestData(tutorialChestId);
                }
            }
            else
            {
                // Only the first chest id in the reward is used.
                chestData = Singleton<CFPTChestManagerImpl>.Instance.GetChestData(rewardData.Chests[0], rewardData.ArenaId);
            }

            if (chestData != null)
            {
                CFPTPlayerChestData playerChestData = new CFPTPlayerChestData();
                playerChestData.ChestId = chestData.Id;
                playerChestData.RewardId = rewardData.RewardId;
                playerChestData.ChestCategory = chestData.Category;
                // Slot chosen before the chest is added, so the new chest is not counted in the
                // search.
                playerChestData.slotId = GetEmptyChestSlot();
                Player.Inventory.OwnedChests.Add(playerChestData);

                if (OnNewChestAddedToInventory != null)
                {
                    OnNewChestAddedToInventory(playerChestData, chestData);
                }

                SavePlayerData();
            }
        }
    }

    /// <summary>
    /// Gets the player's opening chest data.
    /// </summary>
    /// <returns>The player's opening chest data.</returns>
    public CFPTPlayerChestData GetPlayerOpeningChest()
    {
        return Player != null && Player.Inventory != null ? Player.Inventory.ChestOpening : null;
    }
    
    /// <summary>
    /// Gets a chest from the player's inventory by slot ID.
    /// </summary>
    /// <param name="slotId">The ID of the slot to get the chest from.</param>
    /// <returns>The chest data of the specified slot.</returns>
    public CFPTPlayerChestData GetPlayerChestBySlot(int slotId)
    {
        return Player != null && Player.Inventory != null ? Player.Inventory.GetPlayerChestBySlot(slotId) : null;
    }
    
    /// <summary>
    /// Retrieves the player chest data associated with the given reward ID.
    /// </summary>
    /// <param name="rewardId">The reward ID to search for.</param>
    /// <returns>The player chest data associated with the given reward ID.</returns>
    public CFPTPlayerChestData GetPlayerChest(string rewardId)
    {
        CFPTPlayerChestData playerChestData = null;
        if (!string.IsNullOrEmpty(rewardId))
        {
            List<CFPTPlayerChestData> playerChests = GetPlayerChests();
            if (playerChests != null && playerChests.Count > 0)
            {
                foreach (var item in playerChests)
                {
                    if (item != null && !string.IsNullOrEmpty(item.RewardId) && item.RewardId.Equals(rewardId))
                    {
                        playerChestData = item;
                        break;
                    }
                }
            }
        }

        return playerChestData;
    }

    /// <summary>
    /// Gets the list of player chests from the player's inventory.
    /// </summary>
    /// <returns>The list of player chests from the player's inventory.</returns>
    public List<CFPTPlayerChestData> GetPlayerChests()
    {
        return Player != null && Player.Inventory != null ? Player.Inventory.OwnedChests : null;
    }

    /// <summary>
    /// Finds an empty slot ID for a chest in the player's inventory.
    /// </summary>
    /// <returns>The ID of an empty chest slot.</returns>
    protected int GetEmptyChestSlot()
    {
        int slotIndex = 0;
        if (Player.Inventory.OwnedChests != null && Player.Inventory.OwnedChests.Count > 0)
        {
            Player.Inventory.OwnedChests.Sort();
            foreach (var chestData in Player.Inventory.OwnedChests)
            {
                if (chestData != null && slotIndex == chestData.slotId)
                {
                    if (chestData.slotId == 0)
                    {
                        slotIndex = 1;
                    }
                    else if (chestData.slotId == 1)
                    {
                        slotIndex = 2;
                    }
                    else if (chestData.slotId == 2)
                    {
                        slotIndex = 3;
                    }
                    else if (chestData.slotId == 3)
                    {
                        slotIndex = 0;
                    }
                }
            }
        }

        return slotIndex;
    }

    /// <summary>
    /// Removes a chest from the player's inventory.
    /// </summary>
    /// <param name="chestToRemove">The chest to remove.</param>
    public void RemoveChestFromInventory(CFPTPlayerChestData chestToRemove)
    {
        if (chestToRemove != null && Player != null && Player.Inventory != null)
        {
            if (Player.Inventory.OwnedChests != null && Player.Inventory.OwnedChests.Count > 0)
            {
                foreach (var item in Player.Inventory.OwnedChests)
                {
                    if (item != null && item.ChestId.Equals(chestToRemove.ChestId) && item.RewardId.Equals(chestToRemove.RewardId))
                    {
                        Player.Inventory.OwnedChests.Remove(item);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks if the player's inventory can hold more chests.
    /// </summary>
    /// <returns>True if the player's inventory can hold more chests, false otherwise.</returns>
    public bool CanAddNewChest()
    {
        // Null player or inventory counts as full.
        return !(Player == null || Player.Inventory == null || Player.Inventory.OwnedChests.Count >= MAX_CHESTS_AMOUNT);
    }

    #endregion

    #region --- SETTINGS OPERATIONS

    /// <summary>
    /// Gets the player's settings data.
    /// </summary>
    /// <returns>The player's settings data.</returns>
    public CFPTPlayerSettingsData GetSettingsData()
    {
        CFPTPlayerSettingsData playerSettingsData = null;
        if (Player != null)
        {
            playerSettingsData = Player.SettingsData;
        }

        return playerSettingsData;
    }
    #endregion

    #region --- TIME MANAGEMENT OPERATIONS

    /// <summary>
    /// Gets the amount of time since the player last received a reward.
    /// </summary>
    /// <returns>The amount of time in seconds since the player last received a reward.</returns>
    public int GetTimeFromLastReward()
    {
        int timeInSeconds = 0;
        System.DateTime dateTimeLastReward = Player.LastRewardTime > 0 ? System.DateTime.FromFileTime(Player.LastRewardTime) : System.DateTime.Now.AddDays(-1);
        timeInSeconds = Mathf.CeilToInt((float)(System.DateTime.Now - dateTimeLastReward).TotalSeconds);

        return timeInSeconds;
    }

    /// <summary>
    /// Gets the amount of time in seconds until the player's next reward.
    /// </summary>
    /// <returns>The amount of time in seconds until the player's next reward.</returns>
    public int GetTimeLeftForNextReward()
    {
        int timeInSeconds = GetTimeFromLastReward();

        string arenaId = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerArenaId();
        CFPTArenaData arenaData = Singleton<CFPTArenaManagerImpl>.Instance.GetArenaData(arenaId);
        if (arenaData != null)
        {
            int timeToCompare = arenaData.RewardData.Time;
            timeInSeconds = timeToCompare - timeInSeconds;
        }

        return timeInSeconds;
    }
    #endregion

    #region --- TUTORIAL OPERATIONS

    /// <summary>
    /// Gets the list of completed tutorials for the current player.
    /// </summary>
    /// <returns>The list of completed tutorials for the current player.</returns>
    public List<string> GetCompletedTutorials()
    {
        return Player != null ? Player.CompletedTutorials : null;
    }

    /// <summary>
    /// Adds a tutorial to the list of completed tutorials for the current player.
    /// </summary>
    /// <param name="id">The id of the tutorial to add.</param>
    public void AddCompletedTutorial(string id)
    {
        if (Player != null && !string.IsNullOrEmpty(id))
        {
            Player.AddCompletedTutorial(id);
        }

        PlayerPrefs.SetInt("IsFirstTime", 1);
        SavePlayerData();
    }

    /// <summary>
    /// Checks if a tutorial has been completed.
    /// </summary>
    /// <param name="id">The id of the tutorial.</param>
    /// <returns>True if the tutorial has been completed, false otherwise.</returns>
    public bool IsTutorialCompleted(string id)
    {
        return !string.IsNullOrEmpty(id) && Player != null && Player.CompletedTutorials != null && Player.CompletedTutorials.Contains(id);
    }
    #endregion

    /// <summary>
    /// Notifies the system that the player data has changed.
    /// </summary>
    protected void NotifyPlayerDataChanged()
    {
        if (OnPlayerDataChanged != null)
        {
            OnPlayerDataChanged(Player);
        }
    }

    #region --- UPGRADE OPERATIONS

    /// <summary>
    /// Upgrade a card's level and experience.
    /// </summary>
    /// <param name="cardId">The card to upgrade.</param>
    public void UpgradeCard(string cardId)
    {
        if (!string.IsNullOrEmpty(cardId))
        {
            CFPTPlayerCardData playerCardData = GetPlayerCard(cardId);
            CFPTCardUpgradePriceData cardUpgradePriceData = Singleton<CFPTStoreManagerImpl>.Instance.GetCurrentCardLevelUpgradePriceData(cardId);

            if (playerCardData != null && cardUpgradePriceData != null)
            {
                CFPTCardLevelData cardLevelData = Singleton<CFPTCardManagerImpl>.Instance.GetCardLevelData(cardId, playerCardData.Level);
                if (cardLevelData != null)
                {
                    playerCardData.Level++;
                    playerCardData.Experience -= cardLevelData.ExperienceToNextLevel;
                    AddPlayerExperience(cardUpgradePriceData.ExperienceToAdd);

                    if (OnCardUpgraded != null)
                    {
                        OnCardUpgraded(cardId);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds experience to the player.
    /// </summary>
    /// <param name="experience">The amount of experience to add.</param>
    public void AddPlayerExperience(float experience)
    {
        if (Player != null)
        {
            Player.Experience += experience;
            CFPTPlayerLevelData playerLevelData = Singleton<CFPTDataManagerImpl>.Instance.GetPlayerLevel(Player.Level);

            // A threshold of 0 marks the last level, which is never left.
            if (playerLevelData != null && playerLevelData.ExperienceToNextLevel > 0 && Player.Experience >= playerLevelData.ExperienceToNextLevel)
            {
                Player.Experience -= playerLevelData.ExperienceToNextLevel;
                Player.Level++;
                // New health comes from the level just reached, or the one left when none follows.
                playerLevelData = Singleton<CFPTDataManagerImpl>.Instance.GetPlayerLevel(Player.Level) ?? playerLevelData;
                Player.InitialControllerData.Health = playerLevelData.BaseHealth;
                Player.MaxControllerData.Health = playerLevelData.BaseHealth;

                if (OnPlayerReachNewLevel != null)
                {
                    OnPlayerReachNewLevel();
                }

                SavePlayerData();
            }
        }
    }

    /// <summary>
    /// Checks if a card can be upgraded.
    /// </summary>
    /// <param name="cardId">The card to check.</param>
    /// <returns>True if the card can be upgraded.</returns>
    public bool CanUpgradeCard(string cardId)
    {
        CFPTPlayerCardData playerCardData = GetPlayerCard(cardId);

        if (playerCardData != null)
        {
            CFPTCardLevelData cardLevelData = Singleton<CFPTCardManagerImpl>.Instance.GetCardLevelData(cardId, playerCardData.Level);
            // A threshold of 0 or less means the card cannot be upgraded, which marks its maximum
            // level.
            if (cardLevelData != null && playerCardData.Experience >= cardLevelData.ExperienceToNextLevel && cardLevelData.ExperienceToNextLevel > 0)
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    #endregion
}
