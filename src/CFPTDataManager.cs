/*
 * Gives one place to read all game data. Each field is a database asset assigned in the inspector.
 * Each getter returns either that database's whole list or one entry, and yields null when the
 * database is unassigned. Most single-entry lookups go through the base class's GetDBData by id;
 * actions, cards, descriptions, upgrade prices, characters, skins and player levels use their own
 * lookup methods instead. Initialization also loads a pool of player names from a text asset or a
 * CSV on disk, which GetRandomPlayerName samples from.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Gives global access to one CFPTDataManagerImpl instance through the generic Singleton base, so
/// game code reaches the databases via Instance.
/// </summary>
public class CFPTDataManager : Singleton<CFPTDataManagerImpl>
{
}


public class CFPTDataManagerImpl : DataManager
{
    /// <summary>
    /// Set only by LoadNames, so it stays null until InitActions has run; after that it is a list,
    /// empty if no names could be read.
    /// </summary>
    public List<string> playerNames
    {
        get;
        protected set;
    }

    #region AI

    public CFPTAIDeckDB DecksDB;

    public CFPTAIStrategyDB StrategiesDB;

    public CFPTAIStrategyBehaviourDB StrategyBehavioursDB;

    #endregion

    #region Actions

    public CFPTActionsDB ActionsDB;

    #endregion

    #region Arenas

    public CFPTArenasDB ArenasDB;

    #endregion

    #region Cards

    public CFPTCardsDB CardsDB;

    public CFPTCardsDescriptionDB CardsDescriptionDB;

    public CFPTCardCoversDB CardCoverDB;

    public CFPTCardsUpgradePriceDB CardUpgradePricesDB;

    #endregion

    #region Characters

    public CFPTCharactersDB CharactersDB;

    public CFPTCharacterStatesDB CharacterStatesDB;

    #endregion

    #region Creatures

    public CFPTCreatureDB CreaturesDB;

    #endregion

    #region Modifiers

    public CFPTModifiersDB ModifiersDB;

    #endregion

    #region Music

    public CFPTMusicDB MusicDB;

    #endregion

    #region Player

    public CFPTPlayerDB PlayerDB;

    public CFPTPlayerLevelsDB PlayerLevelsDB;

    #endregion

    #region Scenarios

    public CFPTScenariosDB ScenariosDB;

    #endregion

    #region Skills

    public CFPTSkillsDB SkillsDB;

    #endregion

    #region Skins

    public CFPTSkinsDB SkinsDB;

    #endregion

    #region Store

    public CFPTChestsDB ChestsDB;

    public CFPTStoreItemsDB StoreItemsDB;

    #endregion

    #region Tutorial

    public CFPTTutorialDB TutorialsDB;

    public CFPTTutorialStepDB TutorialStepsDB;

    #endregion

    #region Files

    public TextAsset PlayerNamesFile;

    #endregion

    /// <summary>
    /// Base initialization runs first, then the name pool is rebuilt; a forced re-init replaces the
    /// list instead of appending to it.
    /// </summary>
    protected override void InitActions(bool forceInit)
    {
        base.InitActions(forceInit);
        LoadNames();
    }

    #region Gets

    #region AI

    public List<CFPTAIDeckData> GetAIDecks()
    {
        // Callers must check for null: an unassigned database yields null, not an empty list.
        return DecksDB != null ? DecksDB.DBValues : null;
    }


    public CFPTAIDeckData GetAIDeck(string id)
    {
        return GetDBData(id, DecksDB);
    }


    public List<CFPTAIStrategyData> GetAIStrategies()
    {
        return StrategiesDB != null ? StrategiesDB.DBValues : null;
    }


    public CFPTAIStrategyData GetAIStrategy(string id)
    {
        return GetDBData(id, StrategiesDB);
    }


    public List<CFPTAIStrategyBehaviourData> GetAIStrategyBehaviours()
    {
        return StrategyBehavioursDB != null ? StrategyBehavioursDB.DBValues : null;
    }


    public CFPTAIStrategyBehaviourData GetAIStrategyBehaviour(string id)
    {
        return GetDBData(id, StrategyBehavioursDB);
    }

    #endregion

    #region Actions

    public List<CFPTActionData> GetActions()
    {
        return ActionsDB != null ? ActionsDB.Actions : null;
    }


    /// <summary>
    /// Actions use the database's own GetActionData lookup rather than GetDBData, so the
    /// id-matching rules are whatever that method applies.
    /// </summary>
    public CFPTActionData GetAction(string id)
    {
        return ActionsDB != null ? ActionsDB.GetActionData(id) : null;
    }

    #endregion

    #region Arenas

    public List<CFPTArenaData> GetArenas()
    {
        return ArenasDB != null ? ArenasDB.DBValues : null;
    }


    public CFPTArenaData GetArena(string id)
    {
        return GetDBData(id, ArenasDB);
    }

    #endregion

    #region Cards

    public List<CFPTCardData> GetCards()
    {
        return CardsDB != null ? CardsDB.Cards : null;
    }


    public CFPTCardData GetCard(string id)
    {
        return CardsDB != null ? CardsDB.GetCardData(id) : null;
    }


    public List<CFPTCardDescriptionData> GetCardsDescriptions()
    {
        return CardsDescriptionDB != null ? CardsDescriptionDB.CardsDescriptions : null;
    }


    public CFPTCardDescriptionData GetCardDescription(string id)
    {
        return CardsDescriptionDB != null ? CardsDescriptionDB.GetCardDescription(id) : null;
    }

    public CFPTCardUpgradePriceData GetCardUpgradePrice(CFPTCardRarity rarity, int level)
    {
        return CardUpgradePricesDB != null ? CardUpgradePricesDB.GetCardUpgradePrice(rarity, level) : null;
    }

    /// <summary>
    /// Only rarity is passed to the database, so the result is every price entry for that rarity
    /// whatever level is given.
    /// </summary>
    public List<CFPTCardUpgradePriceData> GetCardUpgradePrices(CFPTCardRarity rarity, int level)
    {
        return CardUpgradePricesDB != null ? CardUpgradePricesDB.GetCardUpgradePrices(rarity) : null;
    }

    #endregion

    #region Characters

    public List<CFPTCharacterData> GetCharacters()
    {
        return CharactersDB != null ? CharactersDB.Characters : null;
    }


    public CFPTCharacterData GetCharacter(string id)
    {
        return CharactersDB != null ? CharactersDB.GetCharacterData(id) : null;
    }


    public CFPTCharacterStateData GetCharacterState(CFPTCharacterState id)
    {
        return CharacterStatesDB != null ? CharacterStatesDB.GetCharacterStateData(id) : null;
    }

    #endregion

    #region Creatures

    /// <summary>
    /// Looks up by the creature's own id; use GetCardCreature to find a creature from a card id.
    /// </summary>
    public CFPTCreatureData GetCreature(string creatureId)
    {
        return GetDBData(creatureId, CreaturesDB);
    }

    /// <summary>
    /// Scans the creature list in order and returns the first entry whose CardId equals cardId
    /// exactly (case-sensitive ordinal comparison). It returns null for a null or empty cardId, an
    /// unassigned or empty database, or no match. If two creatures share CardId "c1", the one
    /// earlier in DBValues wins.
    /// </summary>
    public CFPTCreatureData GetCardCreature(string cardId)
    {
        CFPTCreatureData r = null;
        if (!string.IsNullOrEmpty(cardId))
        {
            var creatures = GetCreatures();
            if(creatures != null && creatures.Count > 0){
                foreach(var creature in creatures){
                    // Null entries and entries with an empty CardId are skipped, so they can never
                    // match.
                    if(creature != null && !string.IsNullOrEmpty(creature.CardId) && creature.CardId.Equals(cardId)){
                        r = creature;
                        break;
                    }
                }
            }
        }
        return r;
    }

    public List<CFPTCreatureData> GetCreatures()
    {
        return CreaturesDB != null ? CreaturesDB.DBValues : null;
    }
    #endregion

    #region Modifiers

    public List<CFPTModifierData> GetModifiers()
    {
        return ModifiersDB != null ? ModifiersDB.DBValues : null;
    }


    public CFPTModifierData GetModifier(string id)
    {
        return GetDBData(id, ModifiersDB);
    }

    #endregion

    #region Music

    public List<CFPTMusicData> GetMusics()
    {
        return MusicDB != null ? MusicDB.DBValues : null;
    }


    public CFPTMusicData GetMusic(string id)
    {
        return GetDBData(id, MusicDB);
    }

    #endregion

    #region Player

    public List<CFPTPlayerData> GetPlayers()
    {
        return PlayerDB != null ? PlayerDB.DBValues : null;
    }


    public CFPTPlayerData GetPlayer(string id)
    {
        return GetDBData(id, PlayerDB);
    }

    public List<CFPTPlayerLevelData> GetPlayerLevels()
    {
        return PlayerLevelsDB != null ? PlayerLevelsDB.PlayerLevels : null;
    }


    public CFPTPlayerLevelData GetPlayerLevel(int levelNumber)
    {
        return PlayerLevelsDB != null ? PlayerLevelsDB.GetPlayerLevelData(levelNumber) : null;
    }

    #endregion

    #region Scenarios

    public List<CFPTScenarioData> GetScenarios()
    {
        return ScenariosDB != null ? ScenariosDB.DBValues : null;
    }


    public CFPTScenarioData GetScenario(string id)
    {
        return GetDBData(id, ScenariosDB);
    }

    #endregion

    #region Skills

    public List<CFPTSkillsData> GetSkills()
    {
        return SkillsDB != null ? SkillsDB.DBValues : null;
    }


    public CFPTSkillsData GetSkill(string id)
    {
        return GetDBData(id, SkillsDB);
    }

    #endregion

    #region Skins

    public List<CFPTSkinData> GetSkins()
    {
        return SkinsDB != null ? SkinsDB.Skins : null;
    }


    public CFPTSkinData GetSkin(string id)
    {
        return SkinsDB != null ? SkinsDB.GetSkinData(id) : null;
    }

    #endregion

    #region Store

    public List<CFPTChestData> GetChests()
    {
        return ChestsDB != null ? ChestsDB.DBValues : null;
    }


    public CFPTChestData GetChestData(string id)
    {
        return GetDBData(id, ChestsDB);
    }


    public List<CFPTStoreItemData> GetStoreItems()
    {
        return StoreItemsDB != null ? StoreItemsDB.DBValues : null;
    }


    public CFPTStoreItemData GetStoreItemData(string id)
    {
        return GetDBData(id, StoreItemsDB);
    }

    #endregion

    #region Tutorial

    public List<CFPTTutorialData> GetTutorials()
    {
        return TutorialsDB != null ? TutorialsDB.DBValues : null;
    }


    public CFPTTutorialData GetTutorialData(string id)
    {
        return GetDBData(id, TutorialsDB);
    }

    public List<CFPTTutorialStepData> GetTutorialSteps()
    {
        return TutorialStepsDB != null ? TutorialStepsDB.DBValues : null;
    }

    public CFPTTutorialStepData GetTutorialStepData(string id)
    {
        return GetDBData(id, TutorialStepsDB);
    }

    #endregion

    #endregion

    /// <summary>
    /// Rebuilds playerNames from scratch on each call. An assigned PlayerNamesFile takes priority;
    /// otherwise it falls back to reading a CSV from disk.
    /// </summary>
    protected void LoadNames(){
        playerNames = new List<string>();
        string data = null;
        if(PlayerNamesFile != null){
            data = PlayerNamesFile.text;                
        }
        else{
            // Relative path, resolved against the process's current working directory.
            string path = "Assets/Resources/Files/player_names.csv";
            try{
                // A read failure is logged and leaves data null, so the list stays empty and
                // GetRandomPlayerName falls back to guest names.
                data = File.ReadAllText(path);
            }
            catch(System.Exception ex){
                Debug.LogException(ex);
            }
        }

        if(!string.IsNullOrEmpty(data)){
            // Splits on commas only, with no trimming: "Ann, Bob\n" yields "Ann" and " Bob\n",
            // whitespace included.
            string[] names = data.Split(',');
            if(names != null && names.Length > 0){
                foreach(string name in names){
                    // Drops the empty pieces produced by ",," or a trailing comma.
                    if(!string.IsNullOrEmpty(name)){
                        playerNames.Add(name);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a name from "Guest" and a random number.
    /// </summary>
    public string GetRandomGuestName()
    {
        // The integer Range excludes its upper bound, so the number is 0 to 999,999,999 with no
        // zero padding; the result is, for example, "Guest42" or "Guest987654321".
        var random = Random.Range(0, 1000000000);

        return "Guest" + random;
    }

    public string GetRandomPlayerName(){
        string r = null;
        // Roughly 30% of calls pick a guest name on purpose; a null or empty name pool also forces
        // the guest branch.
        var isGuest = Random.Range(0f, 1f) < 0.3f;
        if(!isGuest && playerNames != null && playerNames.Count > 0){
            // The upper bound is exclusive, so the index is always a valid position in
            // playerNames.
            var random = Random.Range(0, playerNames.Count);
            r = playerNames[random];
        }
        else{
            r = GetRandomGuestName();
        }
        return r;
    }
}
