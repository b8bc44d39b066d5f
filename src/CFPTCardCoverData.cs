using UnityEngine;

/// <summary>
/// Clase de datos correspondiente a un elemento CFPTCardCoverData. Define la información básica de una portada de baraja.
/// </summary>
[System.Serializable]
public class CFPTCardCoverData : DBData
{
    /// <summary>
    /// Ruta donde se obtiene el front de la portada de la baraja.
    /// </summary>
    public string Front;

    /// <summary>
    /// Ruta donde se obtiene el back de la portada de la baraja.
    /// </summary>
    public string Back;

    /// <summary>
    /// Constructor por defecto de la clase CFPTCardCoverData.
    /// </summary>
    public CFPTCardCoverData()
    {
        // Empty paths rather than null, so callers can test with string.IsNullOrEmpty and never
        // have to check for null first.
        Front = string.Empty;
        Back = string.Empty;
    }
}
