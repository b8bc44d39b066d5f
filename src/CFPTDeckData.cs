using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase de datos correspondiente a un elemento CFPTDeck. Define la información básica de un mazo.
/// </summary>
[System.Serializable]
public class CFPTDeckData
{
    /// <summary>
    /// Id para identificar a la baraja.
    /// </summary>
    public string Id;

    /// <summary>
    /// Una colección de los Ids de las cartas que se usarán en la baraja.
    /// </summary>
    public List<string> Cards;

    /// <summary>
    /// Constructor por defecto de la clase CFPTDeckData.
    /// </summary>
    public CFPTDeckData()
    {
        // A deck starts with no Id and no cards.
        Id = string.Empty;
        // Cards holds card Ids, which are looked up through CFPTCardsDB.GetCardData.
        Cards = new List<string>();
    }
}
