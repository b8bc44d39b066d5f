using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase de datos correspondiente a un elemento CFPTCardUpgradePriceData. Define la información básica del precio para una subida de nivel.
/// </summary>
[System.Serializable]
public class CFPTCardUpgradePriceData
{
    /// <summary>
    /// La rareza de la carta a subir de nivel.
    /// </summary>
    public CFPTCardRarity Rarity;

    /// <summary>
    /// El nivel de esta carta.
    /// </summary>
    public int Level;

    /// <summary>
    /// El coste de moneda virtual (SoftCoins) de la subida de esta carta en la rareza y nivel indicados.
    /// </summary>
    public int SoftCoins;

    /// <summary>
    /// El coste de moneda real (HardCoins) de la subida de esta carta en la rareza y nivel indicados.
    /// </summary>
    public int HardCoins;

    /// <summary>
    /// Experience value stored with the price; a float here, while
    /// CFPTCardLevelData.ExperienceToNextLevel is an int.
    /// </summary>
    public float ExperienceToAdd;

    /// <summary>
    /// Constructor por defecto de la clase CFPTCardUpgradePriceData.
    /// </summary>
    public CFPTCardUpgradePriceData()
    {
        // A new price defaults to Common rarity at level 0, costing nothing and adding no
        // experience.
        Rarity = CFPTCardRarity.Common;
        Level = 0;
        SoftCoins = 0;
        HardCoins = 0;
        ExperienceToAdd = 0f;
    }
}

/// <summary>
/// Clase CFPTCardsUpgradePriceDB. Guarda la información de los precios de las subidas de nivel.
/// </summary>
[CreateAssetMenu(fileName = "CFPTCardsUpgradePriceDB", menuName = "CFPTAssets/CFPTCardsUpgradePriceDB", order = 1)]
public class CFPTCardsUpgradePriceDB : ScriptableObject
{
    /// <summary>
    /// Colección con los precios de las cartas.
    /// </summary>
    public List<CFPTCardUpgradePriceData> Values;

    /// <summary>
    /// Constructor por defecto de CFPTCardsUpgradePriceDB.
    /// </summary>
    public CFPTCardsUpgradePriceDB()
    {

    }

    /// <summary>
    /// Obtiene la información de una carta dada su rareza y nivel.
    /// </summary>
    /// <param name="rarity">Rareza de la carta a buscar.</param>
    /// <param name="level">Nivel de la carta a buscar.</param>
    public CFPTCardUpgradePriceData GetCardUpgradePrice(CFPTCardRarity rarity, int level)
    {
        // The key is the pair (rarity, level); the first matching entry wins and null means no
        // price is defined. Unlike the id lookups, there is no guard on the inputs.
        CFPTCardUpgradePriceData result = null;
        // A null or empty Values list returns null.
        if (Values != null && Values.Count > 0)
        {
            foreach (CFPTCardUpgradePriceData cardUpgradeprice in Values)
            {
                // Null entries are skipped; both rarity and level must match.
                if (cardUpgradeprice != null && cardUpgradeprice.Rarity == rarity && cardUpgradeprice.Level == level)
                {
                    result = cardUpgradeprice;
                    break;
                }
            }
        }

        return result;
    }


    /// <summary>
    /// Obtiene los precios de una carta dada su rareza.
    /// </summary>
    /// <param name="rarity">Rareza de la carta a buscar.</param>
    public List<CFPTCardUpgradePriceData> GetCardUpgradePrices(CFPTCardRarity rarity)
    {
        // Null here means Values is null or empty, which is different from an empty list.
        List<CFPTCardUpgradePriceData> result = null;
        if (Values != null && Values.Count > 0)
        {
            // The list is created only when Values has entries, so an unknown rarity gives an
            // empty list rather than null.
            result = new List<CFPTCardUpgradePriceData>();
            foreach (CFPTCardUpgradePriceData cardUpgradeprice in Values)
            {
                // Entries are returned in the order they appear in the asset, not sorted by level.
                if (cardUpgradeprice != null && cardUpgradeprice.Rarity == rarity)
                {
                    // Adds the same instances held in Values, so changing them changes the
                    // database asset.
                    result.Add(cardUpgradeprice);
                }
            }
        }

        return result;
    }
}
