/*
 * Creates card instances by cloning the prefab that GetGameCardPrefab resolves for a card id and
 * naming each clone after that id. When no prefab is found, it returns null.
 */
using UnityEngine;

public class CFPTGameCardFactory : MonoBehaviour
{
    //
    // Methods
    //
    public static CFPTGameCard CreateGameCard(string cardId)
    {
        CFPTGameCard gameCard = null;
        CFPTGameCard prefab = GetGameCardPrefab(cardId);

        if (prefab != null)
        {
            gameCard = Instantiate(prefab);
            gameCard.name = cardId;
        }

        return gameCard;
    }

    public static CFPTGameCard GetGameCardPrefab(string cardId)
    {
        CFPTGameCard prefab = null;

        // The id is resolved through the player's owned card first, and the card data is then
        // looked up by that card's own Id. An id the player does not own yields null.
        CFPTPlayerCardData pCardData = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerCard(cardId);
        if (pCardData != null)
        {
            CFPTCardData cardData = Singleton<CFPTDataManagerImpl>.Instance.CardsDB.GetCardData(pCardData.Id);
            if (cardData != null)
            {
            }
        }

        return prefab;
    }
}
