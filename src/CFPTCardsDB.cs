using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase CFPTCardsDB. Esta clase guarda la información de todas las cartas disponibles con que cuenta nuestra aplicación.
/// NOTA: Se deja una ruta de recurso por nivel en lugar de tener el prefab.
/// </summary>
[CreateAssetMenu(fileName = "CFPTCardsDB", menuName = "CFPTAssets/CardsDB", order = 1)]
public class CFPTCardsDB : ScriptableObject
{
    /// <summary>
    /// Lista de cartas del juego.
    /// </summary>
    public List<CFPTCardData> Cards;

    /// <summary>
    /// Constructor por defecto de la clase CFPTCardsDB.
    /// </summary>
    public CFPTCardsDB()
    {

    }

    /// <summary>
    /// Obtiene la información de una carta dado su id.
    /// </summary>
    /// <param name="cardId">Id de la carta a buscar.</param>
    public CFPTCardData GetCardData(string cardId)
    {
        // A linear scan over every card; the first entry with a matching Id wins, and with
        // duplicate Ids later cards are never returned.
        CFPTCardData result = null;

        // A null or empty cardId, or an empty list, returns null.
        if (!string.IsNullOrEmpty(cardId) && Cards != null && Cards.Count > 0)
        {
            foreach (CFPTCardData card in Cards)
            {
                // Null cards and cards with an empty Id are skipped.
                if (card != null && !string.IsNullOrEmpty(card.Id) && card.Id.Equals(cardId))
                {
                    result = card;
                    break;
                }
            }
        }

        return result;
    }
}
