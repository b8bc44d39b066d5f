/*
 * Answers card questions for the rest of the game: catalogue lookup, loading effects, sprites and
 * thumbnails from Resources, and which cards the player owns, has unlocked or lacks. Single-card
 * lookups go straight to the data manager singleton through GetCardData. AllGameCards is a copy of
 * the data manager's card list, filled by GetAllCards, which Init calls. Player and arena queries
 * combine the player manager's inventory and arena with the arena manager's ordered arenas, then
 * map ids back to card data. Loaded effects are cached per card id, and every call returns a new
 * clone of the cached one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFPTCardManagerImpl : MonoBehaviour {
  /// <summary>
  /// Copy of the catalogue list; null or empty means not loaded, and the next GetAllCards refills
  /// it.
  /// </summary>
  protected List<CFPTCardData> AllGameCards;
  /// <summary>
  /// Created on first use and keyed by card id; it holds the loaded template, never the clones
  /// handed out.
  /// </summary>
  protected Dictionary<string, CFPTGameCardEffect> CacheEffects;

  /// <summary>
  /// Set only by Init; forceInit makes Init reload even when this is true.
  /// </summary>
  public bool IsInitialized {
    get;
    protected set;
  }

  public CFPTCardManagerImpl( ) {
  }

  /// <summary>
  /// Later calls are ignored unless forceInit is true, which reloads the catalogue; the catalogue
  /// is loaded through GetAllCards.
  /// </summary>
  public virtual void Init( bool forceInit = false ) {
    if ( this.IsInitialized && !forceInit ) {
      return;
    }

    // Clearing the list first is what makes GetAllCards reload; a non-empty list would otherwise
    // be returned as is.
    if ( forceInit ) {
      this.AllGameCards = null;
    }
    // Called for its side effect of filling AllGameCards; the returned list is not needed here.
    this.GetAllCards( );
    this.IsInitialized = true;
  }

  /// <summary>
  /// Returns null for an empty id, an unknown card or a card with no effect path; only a failed
  /// resource load is logged.
  /// </summary>
  public CFPTGameCardEffect CreateCardEffect( string cardId ) {
    CFPTGameCardEffect gameCardEffect;
    CFPTCardData card;
    gameCardEffect = null;
    if ( !String.IsNullOrEmpty( cardId ) ) {
      card = this.GetCardData( cardId );
      if ( card != null
          && !String.IsNullOrEmpty( card.CardEffectResourcesPath )
          ) {
        if ( this.CacheEffects == null ) {
          this.CacheEffects = new Dictionary<string, CFPTGameCardEffect>( );
        }

        // The cache holds the loaded resource for each id; later calls clone it instead of
        // reloading the resource.
        if ( this.CacheEffects.ContainsKey( cardId ) ) {
          gameCardEffect = this.CacheEffects[cardId];
        }

        // Runs on a cache miss, loading the template from the card's path.
        if ( gameCardEffect == null ) {
          gameCardEffect =
              Resources.Load<CFPTGameCardEffect>(
                  card.CardEffectResourcesPath
                  );
        }

        if ( gameCardEffect != null ) {
          // The template is stored once per id, and the caller then gets an Instantiate copy, so
          // changes to the returned effect leave the cached template as it was.
          if ( !this.CacheEffects.ContainsKey( cardId ) ) {
            this.CacheEffects[cardId] = gameCardEffect;
          }
          gameCardEffect =
              UnityEngine.Object.Instantiate<CFPTGameCardEffect>(
                  gameCardEffect
                  );
        } else {
          Debug.LogError(
              "[CFPTCardManagerImpl]\u00A0Unable to instantiate this effect: "
                  + card.Id
                  + " -- "
                  + card.CardEffectResourcesPath
                  + " -- "
                  + cardId
              );
        }
      }
    }

    return gameCardEffect;
  }

  public Sprite GetCardSprite( string cardId, int cardLevel ) {
    Sprite sprite;
    CFPTCardData card;
    sprite = null;
    if ( !String.IsNullOrEmpty( cardId ) ) {
      card = this.GetCardData( cardId );
      // cardLevel is used as a direct list index; a level past the list gives no sprite.
      if ( card != null
          && card.Levels != null
          && card.Levels.Count > cardLevel
          && card.Levels[cardLevel] != null
          && !String.IsNullOrEmpty(
              card.Levels[cardLevel].GameCardResourcePath
              )
          ) {
        // Resources.Load gives null when no Sprite is at the path, so a null result is still
        // possible here.
        sprite =
            Resources.Load<Sprite>(
                card.Levels[cardLevel].GameCardResourcePath
                );
      }
    }

    return sprite;
  }

  public Sprite GetCardThumbnaillSprite( string cardId ) {
    Sprite thumbnaillSprite;
    CFPTCardData card;
    thumbnaillSprite = null;
    if ( !String.IsNullOrEmpty( cardId ) ) {
      card = this.GetCardData( cardId );
      if ( card != null
          && !String.IsNullOrEmpty( card.CardThumbnaillResourcesPath )
          ) {
        // Loaded again on each call; sprites are not cached the way effects are.
        thumbnaillSprite =
            Resources.Load<Sprite>( card.CardThumbnaillResourcesPath );
      }
    }

    return thumbnaillSprite;
  }

  /// <summary>
  /// Refills only when the list is null or empty, copying the entries from the data manager into a
  /// new list; the card objects themselves are shared, not copied.
  /// </summary>
  protected void LoadAllCards( ) {
    List<CFPTCardData> cards;
    if ( this.AllGameCards == null || this.AllGameCards.Count == 0 ) {
      this.AllGameCards = new List<CFPTCardData>( );
      cards =
            Singleton<CFPTDataManagerImpl>.Instance.GetCards();
      // If the data manager has no cards, AllGameCards stays an empty list, so the next
      // GetAllCards asks again.
      if ( cards != null && cards.Count > 0 ) {
        using( List<CFPTCardData>.Enumerator enumerator = cards.GetEnumerator( ) ) {
          CFPTCardData card;
          while ( enumerator.MoveNext( ) ) {
            card = enumerator.Current;
            this.AllGameCards.Add( card );
          }
        }
      }
    }
  }

  /// <summary>
  /// Returns the internal list itself, so a caller that adds or removes entries changes what every
  /// later call sees.
  /// </summary>
  public List<CFPTCardData> GetAllCards( ) {
    if ( this.AllGameCards == null || this.AllGameCards.Count == 0 ) {
      this.LoadAllCards( );
    }

    return this.AllGameCards;
  }

  /// <summary>
  /// Maps inventory entries to catalogue data, skipping null entries, empty ids and ids GetCardData
  /// cannot find. Gives null when the inventory is null or empty, but an empty list when every
  /// entry is skipped; duplicate inventory entries give duplicate results.
  /// </summary>
  public List<CFPTCardData> GetOwnedCards( ) {
    List<CFPTCardData> ownedCardsData;
    List<CFPTPlayerCardData> ownedCards;
    CFPTCardData cardData;
    ownedCardsData = null;
    // Player and Inventory are read without null checks.
    ownedCards =
        Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.OwnedCards;
    if ( ownedCards != null && ownedCards.Count > 0 ) {
      ownedCardsData = new List<CFPTCardData>( );
      using( List<CFPTPlayerCardData>.Enumerator enumerator = ownedCards.GetEnumerator( ) ) {
        CFPTPlayerCardData ownedCard;
        while ( enumerator.MoveNext( ) ) {
          ownedCard = enumerator.Current;
          if ( ownedCard != null && !String.IsNullOrEmpty( ownedCard.Id ) ) {
            cardData = this.GetCardData( ownedCard.Id );
            if ( cardData != null ) {
              ownedCardsData.Add( cardData );
            }
          }
        }
      }
    }

    return ownedCardsData;
  }

  /// <summary>
  /// Concatenates each arena's UnlockedCards from the first ordered arena up to and including the
  /// player's arena. For ordered arenas A, B, C with the player in B, the result is A's ids then
  /// B's, and C is skipped; duplicate ids are kept.
  /// </summary>
  public List<string> GetUnlockedCardsIds( ) {
    List<string> ids;
    string playerArenaId;
    List<string> orderedArenaIds;
    CFPTArenaData arenaData;
    ids = null;
    playerArenaId =
        Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerArenaId();
    orderedArenaIds =
        Singleton<CFPTArenaManagerImpl>.Instance.GetOrderedArenasIds(false);
    // Requiring the player's arena to be in the list guarantees the loop stops there; otherwise
    // null is returned.
    if ( !String.IsNullOrEmpty( playerArenaId )
        && orderedArenaIds != null
        && orderedArenaIds.Count > 0
        && orderedArenaIds.Contains( playerArenaId )
        ) {
      ids = new List<string>( );
      using( List<string>.Enumerator enumerator = orderedArenaIds.GetEnumerator( ) ) {
        string arenaId;
        while ( enumerator.MoveNext( ) ) {
          arenaId = enumerator.Current;
          if ( String.IsNullOrEmpty( arenaId ) ) {
            continue;
          }

          arenaData =
                Singleton<CFPTArenaManagerImpl>.Instance
                    .GetArenaData(arenaId) ;
          if ( arenaData != null
              && arenaData.UnlockedCards != null
              && arenaData.UnlockedCards.Count > 0
              ) {
            ids.AddRange( arenaData.UnlockedCards );
          }

          // Checked after adding, so the player's own arena contributes its cards before the walk
          // stops.
          if ( arenaId.Equals( playerArenaId ) ) {
            break;
          }
        }
      }
    }

    return ids;
  }

  /// <summary>
  /// Keeps the order of GetUnlockedCardsIds and drops ids the data manager does not know; returns
  /// null when there are no ids.
  /// </summary>
  public List<CFPTCardData> GetUnlockedCards( ) {
    List<CFPTCardData> unlockedCards;
    List<string> unlockedCardsIds;
    CFPTCardData cardData;
    unlockedCards = null;
    unlockedCardsIds = this.GetUnlockedCardsIds( );
    if ( unlockedCardsIds != null && unlockedCardsIds.Count > 0 ) {
      unlockedCards = new List<CFPTCardData>( );
      using( List<string>.Enumerator enumerator = unlockedCardsIds.GetEnumerator( ) ) {
        string cardId;
        while ( enumerator.MoveNext( ) ) {
          cardId = enumerator.Current;
          cardData = this.GetCardData( cardId );
          if ( cardData != null ) {
            unlockedCards.Add( cardData );
          }
        }
      }
    }

    return unlockedCards;
  }

  /// <summary>
  /// Unlocked cards the player does not own. Returns null when nothing is unlocked.
  /// </summary>
  public List<CFPTCardData> GetCardsNotFound( ) {
    List<CFPTCardData> cardsNotFound;
    List<CFPTCardData> cardsToCompare;
    List<CFPTCardData> ownedCards;
    int i;
    CFPTCardData cardData;
    cardsNotFound = null;
    ownedCards = this.GetOwnedCards( );
    cardsToCompare = this.GetUnlockedCards( );
    if ( cardsToCompare != null
        && cardsToCompare.Count > 0
        ) {
      cardsNotFound = new List<CFPTCardData>( );
      for ( i = 0; i < cardsToCompare.Count; i++ ) {
        cardData = cardsToCompare[i];
        // Contains uses CFPTCardData equality; a null ownedCards means the player owns nothing, so
        // every unlocked card is kept.
        if ( ownedCards == null || !ownedCards.Contains( cardData ) ) {
          cardsNotFound.Add( cardData );
        }
      }
    }

    return cardsNotFound;
  }

  /// <summary>
  /// Reads AllGameCards directly rather than through GetAllCards, so it returns null until Init or
  /// GetAllCards has filled the list.
  /// </summary>
  public List<CFPTCardData> GetNotOwnedCards( ) {
    List<CFPTCardData> ownedCards;
    int i;
    CFPTCardData cardData;
    List<CFPTCardData> allGameCards = null;
    ownedCards = this.GetOwnedCards( );
    if ( this.AllGameCards != null
        && this.AllGameCards.Count > 0
        ) {
      allGameCards = new List<CFPTCardData>( );
      for ( i = 0; i < this.AllGameCards.Count; i++ ) {
        cardData = this.AllGameCards[i];
        if ( ownedCards == null || !ownedCards.Contains( cardData ) ) {
          allGameCards.Add( cardData );
        }
      }
    }

    return allGameCards;
  }

  /// <summary>
  /// Goes to the data manager, not to AllGameCards, so it works before Init.
  /// </summary>
  public CFPTCardData GetCardData( string cardId ) {
    CFPTCardData cardData;
    cardData = null;
    if ( !String.IsNullOrEmpty( cardId ) ) {
      cardData
          = Singleton<CFPTDataManagerImpl>.Instance.GetCard(cardId);
    }

    return cardData;
  }

  /// <summary>
  /// levelNumber is passed to the card's GetLevel, whereas GetCardSprite indexes Levels directly.
  /// </summary>
  public CFPTCardLevelData GetCardLevelData( string cardId, int levelNumber ) {
    CFPTCardLevelData cardLevelData;
    CFPTCardData cardData;
    cardLevelData = null;
    cardData = this.GetCardData( cardId );
    if ( cardData != null ) {
      cardLevelData = cardData.GetLevel( levelNumber );
    }

    return cardLevelData;
  }

  /// <summary>
  /// Gives 0 when the card or its level is not found.
  /// </summary>
  public float GetExpToNextLevel( string cardId, int levelNumber ) {
    CFPTCardLevelData levelData;
    float exp = 0;
    levelData = this.GetCardLevelData( cardId, levelNumber );
    if ( levelData != null ) {
      exp = levelData.ExperienceToNextLevel;
    }

    return exp;
  }

  /// <summary>
  /// Uses the player's own card level and experience; returns false when the player lacks the card
  /// or the level is missing.
  /// </summary>
  public bool IsCardUpgradable( string cardId ) {
    CFPTCardLevelData levelData;
    bool isUpgradable = false;
    CFPTPlayerCardData playerCardData =
        Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerCard(cardId);
    if ( playerCardData != null ) {
      levelData
          = this.GetCardLevelData( cardId, playerCardData.Level );
      if ( levelData != null ) {
        // The threshold must be positive. With ExperienceToNextLevel at 100, experience 120 is
        // upgradable and 80 is not; with a threshold of 0 the card never is.
        isUpgradable =
            levelData.ExperienceToNextLevel > 0
                && playerCardData.Experience >= levelData.ExperienceToNextLevel;
      }
    }

    return isUpgradable;
  }
}
