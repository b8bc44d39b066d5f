using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creature Manager Implementation.
/// </summary>
public class CFPTCreatureManagerImpl : MonoBehaviour {

    #region Members

    // Creatures cache.
    protected Dictionary<string, CFPTGameCreature> CreaturesCache;

    #endregion

    #region Methods

    // PreloadAllCreatures.
    public void PreloadAllCreatures(CFPTPlayerController playerController) {
        // Dictionary init.
        CreaturesCache = new Dictionary<string, CFPTGameCreature>();

        // Scene creatures are cached first, so a card id placed in the scene by hand wins over the
        // one loaded from its resource path below.
        List<CFPTCreatureData> creatures = GetCreatures();
        List<CFPTGameCreature> gameCreatures = GetGameCreaturesFromScene();

        // Add all creatures that already exists on the current
        // scene to the Cache.
        if (gameCreatures != null && gameCreatures.Count > 0) {
            // A card id found twice in the scene keeps the last object found; each found object is
            // still deactivated.
            foreach (CFPTGameCreature gameCreature in gameCreatures) {
                if (gameCreature != null && !string.IsNullOrEmpty(gameCreature.CardId)) {
                    // Add the current game object to the creatures dictionary.
                    CreaturesCache[gameCreature.CardId] = gameCreature;

                    // Disable the creature game object because we keep
                    // this game object only to extract copies from it.
                    gameCreature.gameObject.SetActive(false);
                }
            }
        }

        // Instanciate game creatures for all cards ids.
        foreach (CFPTCreatureData creature in creatures) {
            // Ids already taken from the scene are skipped, so only missing creatures are loaded
            // from resources.
            if (creature != null && !string.IsNullOrEmpty(creature.CardId) && !CreaturesCache.ContainsKey(creature.CardId)) {
                // Instanciate game creature.
                CFPTGameCreature gameCreature = GetGameCreatureFromCardId(creature.CardId);

                // The cache was just created, so this call never finds the id cached and loads a
                // new instance from resources.
                if (gameCreature != null) {
                    // Add the current game creature to the creatures dictionary.
                    CreaturesCache[creature.CardId] = gameCreature;

                    // Disable the creature game object because we keep
                    // this game object only to extract copies from it.
                    gameCreature.gameObject.SetActive(false);

                    // Init hit effects just for first time.
                    gameCreature.EffectsController.Init(playerController, true);
                }
            }
        }
    }

    // Returns the creature data for the
    // given creatureId.
    public CFPTCreatureData GetCreatureData(string creatureId) {
        return Singleton<CFPTDataManagerImpl>.Instance.GetCreature(creatureId);
    }

    // Returns the creature data for a given
    // cardId.
    public CFPTCreatureData GetCardCreatureData(string cardId) {
        return Singleton<CFPTDataManagerImpl>.Instance.GetCardCreature(cardId);
    }

    // Returns the complete creatures collection.
    public List<CFPTCreatureData> GetCreatures() {
        return Singleton<CFPTDataManagerImpl>.Instance.GetCreatures();
    }

    // Returns game creatures of a given player.
    public List<CFPTGameCreature> GetPlayerCreatures(PlayerControllerId id) {
        // The list stays null until a match is found, so a player with no living creatures gets
        // null, not an empty list.
        List<CFPTGameCreature> playerCreatures = null;

        List<CFPTGameCreature> gameCreatures = GetGameCreaturesFromScene();
        if (gameCreatures != null && gameCreatures.Count > 0) {
            foreach (CFPTGameCreature gameCreature in gameCreatures) {
                // Only living creatures count, so a dying creature that is still waiting to be
                // destroyed is left out.
                if (gameCreature != null && gameCreature.GameCard != null && gameCreature.IsAlive &&
                    gameCreature.GameCard.PlayerController != null && gameCreature.GameCard.PlayerController.Id == id) {
                    if (playerCreatures == null) {
                        playerCreatures = new List<CFPTGameCreature>();
                    }

                    playerCreatures.Add(gameCreature);
                }
            }
        }

        return playerCreatures;
    }

    // Returns deployed creature cards of a given player.
    public List<CFPTGameCard> GetPlayerCreaturesCards(PlayerControllerId id) {
        // Returns null when there is no game mode, no player controller or no deployed creature
        // card.
        List<CFPTGameCard> deployedCreatureCards = null;
        if (Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode != null) {
            CFPTPlayerController playerController = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.GetPlayerController(id);
            if (playerController != null) {
                List<CFPTGameCard> playerDeployedCreatureCards = playerController.GetCardsByState(CFPTGameCardState.Deployed, CFPTCardCategory.Creature, true);

                if (playerDeployedCreatureCards != null && playerDeployedCreatureCards.Count > 0) {
                    if (deployedCreatureCards == null) {
                        deployedCreatureCards = new List<CFPTGameCard>();
                    }

                    deployedCreatureCards.AddRange(playerDeployedCreatureCards);
                }
            }
        }
        return deployedCreatureCards;
    }

    // Returns the game creature for the
    // given creatureId.
    public CFPTGameCreature GetGameCreature(string creatureId) {
        CFPTGameCreature creature = null;
        CFPTCreatureData creatureData = GetCreatureData(creatureId);
        creature = GetGameCreatureFromCreatureData(creatureData);
        return creature;
    }

    // Returns the game creatures that are on scene actually.
    public List<CFPTGameCreature> GetGameCreaturesFromScene() {
        List<CFPTGameCreature> gameCreaturesFromScene = null;

        // This finds only active objects, so the deactivated cached templates are never returned
        // here.
        CFPTGameCreature[] gameCreaturesArray = FindObjectsOfType<CFPTGameCreature>();
        if (gameCreaturesArray != null && gameCreaturesArray.Length > 0) {
            gameCreaturesFromScene = new List<CFPTGameCreature>();
            gameCreaturesFromScene.AddRange(gameCreaturesArray);
        }

        // Null, not an empty list, when the scene holds no creatures; callers check for both.
        return gameCreaturesFromScene;
    }

    // Returns the game creature on scene that correspond with
    // the given card id.
    public CFPTGameCreature GetGameCreatureFromScene(string cardId) {
        CFPTGameCreature gameCreature = null;

        if (!string.IsNullOrEmpty(cardId)) {
            List<CFPTGameCreature> gameCreatures = GetGameCreaturesFromScene();
            if (gameCreatures != null && gameCreatures.Count > 0) {
                foreach (CFPTGameCreature currentGameCreature in gameCreatures) {
                    if (currentGameCreature != null && !string.IsNullOrEmpty(currentGameCreature.CardId) && 
                        currentGameCreature.CardId.Equals(cardId)) {
                        gameCreature = currentGameCreature;
                        break;
                    }
                }
            }
        }

        return gameCreature;
    }

    // Returns the game creature for the
    // given card id.
    public CFPTGameCreature GetGameCreatureFromCardId(string cardId) {
        CFPTGameCreature creature = null;
        // The data is looked up before the cache check so a cached copy gets the same data a
        // freshly loaded one would.
        CFPTCreatureData creatureData = GetCardCreatureData(cardId);

        // Check if the cache exists.
        if (CreaturesCache == null || !CreaturesCache.ContainsKey(cardId)) {
            creature = GetGameCreatureFromCreatureData(creatureData);
        } 
        // Cache uses to exist.
        else if (CreaturesCache[cardId] != null) {
            // Cached creatures are templates; callers always get a copy and the template stays
            // inactive.
            creature = Instantiate(CreaturesCache[cardId]);
        }

        if (creature != null) {
            // A copy of an inactive template is also inactive, so callers must activate it
            // themselves.
            creature.CreatureData = creatureData;
        }
        // Error Message.
        else {
            Debug.LogWarning("[" + GetType().Name + "] Unable to create creature from this cardId: " + cardId);
        }

        return creature;
    }

    // Returns the game creature for the
    // given creatureData.
    public CFPTGameCreature GetGameCreatureFromCreatureData(CFPTCreatureData creatureData) {
        CFPTGameCreature creature = null;

        // Not null, load it.
        if (creatureData != null && !string.IsNullOrEmpty(creatureData.ResourcePath)) {
            CFPTGameCreature prefabCreature = null;

            // Try loading prefab creature.
            try {
                // Exceptions from loading are logged and treated like a missing prefab, so callers
                // only ever see null.
                prefabCreature = Resources.Load<CFPTGameCreature>(creatureData.ResourcePath);
            } catch (Exception exception) {
                Debug.LogException(exception);
            }

            // Not null, instantiate the creature.
            if (prefabCreature != null) {
                creature = Instantiate(prefabCreature);
            }
            // Null, log the warning.
            else {
                // Error Message.
                Debug.LogWarning("[" + GetType().Name + "] Null prefab creature.");
            }
        }
        // Error Message.
        else {
            // Error Message.
            Debug.LogWarning("[" + GetType().Name + "] Null or empty creature ResourcePath.");
        }

        return creature;
    }

    #endregion
}
