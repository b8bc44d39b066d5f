using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase CFPTCardsDescriptionDB. Guarda la información de la descripción de una carta.
/// </summary>
[CreateAssetMenu(fileName = "CFPTCardsDescriptionDB", menuName = "CFPTAssets/CardsDescriptionsDB", order = 1)]
public class CFPTCardsDescriptionDB : ScriptableObject
{
    /// <summary>
    /// Colección con las descripciones de las cartas.
    /// </summary>
    public List<CFPTCardDescriptionData> CardsDescriptions;

    /// <summary>
    /// Constructor por defecto de CFPTCardsDescriptionDB.
    /// </summary>
    public CFPTCardsDescriptionDB()
    {

    }

    /// <summary>
    /// Obtiene la descripción de la carta dado su id.
    /// </summary>
    /// <param name="CardId">Id de la carta a buscar.</param>
    public CFPTCardDescriptionData GetCardDescription(string CardId)
    {
        // Returns the first description whose CardId matches, or null if none matches.
        CFPTCardDescriptionData result = null;

        // A null or empty id, or a null or empty collection, returns null without scanning.
        if (!string.IsNullOrEmpty(CardId) && CardsDescriptions != null && CardsDescriptions.Count > 0)
        {
            foreach (CFPTCardDescriptionData cardDescription in CardsDescriptions)
            {
                // Entries that are null or have no CardId are skipped; the comparison is
                // case-sensitive.
                if (cardDescription != null && !string.IsNullOrEmpty(cardDescription.CardId) && cardDescription.CardId.Equals(CardId))
                {
                    result = cardDescription;
                    break;
                }
            }
        }

        return result;
    }
}
