using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clase de datos CFPTCardAnimationData. Define los nombres de las animaciones de una carta.
/// </summary>
[System.Serializable]
public class CFPTCardAnimationData
{
    /// <summary>
    ///  Nombre de la animación al jugar una carta. Cuando es en la baraja.
    /// </summary>
    public string PlayCardAnimationTrigger;

    /// <summary>
    /// Nombre de la animación al desplegar una carta.
    /// </summary>
    public string DeployingCardAnimationTrigger;

    /// <summary>
    /// Nombre de la animación a ejecutar cuando la carta es desplegada, es decir se esté mostrando la carta 3D hasta antes de desplegarla en el escenario.
    /// </summary>
    public string PredeployedCardAnimationTrigger;

    /// <summary>
    /// Nombre de la animación a ejecutar cuando la carta ha sido desplegada.
    /// </summary>
    public string DeployedCardAnimationTrigger;

    /// <summary>
    /// Nombre de la animación a ejecutar cuando la ha sido destruida.
    /// </summary>
    public string DestroyCardAnimationTrigger;

    /// <summary>
    /// Constructor por defecto de la clase CFPTCardAnimationData.
    /// </summary>
    public CFPTCardAnimationData()
    {
        // All triggers start empty rather than null, so an unset trigger stays an empty string
        // after serialization.
        PlayCardAnimationTrigger = string.Empty;
        DeployingCardAnimationTrigger = string.Empty;
        PredeployedCardAnimationTrigger = string.Empty;
        DeployedCardAnimationTrigger = string.Empty;
        DestroyCardAnimationTrigger = string.Empty;
    }
}

/// <summary>
/// Pairs an Id with the targets it overrides; the default constructor leaves the targets at None.
/// </summary>
[System.Serializable]
public class CFPTModifiedTargetData
{
    /// <summary>
    /// Id del objetivo
    /// </summary>
    public string Id;

    /// <summary>
    /// Objetivo o target asociado al Id
    /// </summary>
    public CFPTCardTargets Targets;

    /// <summary>
    /// Constructor por defecto de la clase CFPTModifiedTargetData
    /// </summary>
    public CFPTModifiedTargetData()
    {
        // Empty Id and None targets mean the entry changes nothing until it is filled in.
        Id = string.Empty;
        Targets = CFPTCardTargets.None;
    }

    /// <summary>
    /// Constructor de la clase CFPTModifiedTargetData
    /// </summary>
    /// <param name="id">Id del objetivo</param>
    /// <param name="targets">Objetivo asociado al Id</param>
    public CFPTModifiedTargetData(string id, CFPTCardTargets targets)
    {
        // The values are stored as given; a null id is not replaced with an empty string.
        Id = id;
        Targets = targets;
    }
}

/// <summary>
/// Clase de datos correspondiente a un elemento CFPTCard. Define la información dinámica de una carta.
/// Cuando un usuario suba de nivel una carta, se verá directamente reflejada en la información de un CFPTCard
/// </summary>
[System.Serializable]
public class CFPTCardData
{
    /// <summary>
    /// Id de la carta
    /// </summary>
    public string Id;

    /// <summary>
    /// Nombre de la carta.
    /// </summary>
    public string Name;

    /// <summary>
    /// Rareza de la carta incluida.
    /// </summary>
    public CFPTCardRarity Rarity;

    /// <summary>
    /// Categoría de la carta.
    /// </summary>
    public CFPTCardCategory Category;

    /// <summary>
    /// Tipo de magia que aplica una carta
    /// </summary>
    public CFPTCardType Type;

    /// <summary>
    /// Lista de tipos que aplica la carta
    /// </summary>
    public List<CFPTCardType> Types;

    /// <summary>
    /// Target por default de la carta.
    /// </summary>
    public CFPTCardTargets DefaultTargets;

    /// <summary>
    ///  Color de la carta.
    /// </summary>
    public Color Color;

    /// <summary>
    /// Color de la barra de abajo de la carta.
    /// </summary>
    public Color ThumbnailBarColor;

    /// <summary>
    /// Ruta de los recursos de efectos de una carta.
    /// </summary>
    public string CardEffectResourcesPath;

    /// <summary>
    /// Ruta de los recursos del thumbnail de la carta.
    /// </summary>
    public string CardThumbnaillResourcesPath;

    /// <summary>
    /// Tiempo de predespliegue (Tiempo que tarda en cargar la carta en el UI).
    /// </summary>
    public float PredeployTime;

    /// <summary>
    /// Tiempo de despliegue (Tiempo que tarda en hacerse visible).
    /// </summary>
    public float AnimationTime;

    /// <summary>
    /// Indica si la carta puede ser interrumpida o no.
    /// </summary>
    public bool CanBeInterrupted;

    /// <summary>
    /// Indica si la carta se puede cancelar o no.
    /// </summary>
    public bool CanBeCancelled;

    /// <summary>
    /// Información de las animaciones de la carta.
    /// </summary>
    public CFPTCardAnimationData CardAnimationData;

    /// <summary>
    /// Indica información acerca de cuáles valores a mostrar en pantalla de carta corta.
    /// </summary>
    public CFPTCardData.CFPTCardShortDatailsData ShortDetailsData;

    /// <summary>
    /// Indica información acerca de cuáles valores a mostrar en el detalle de las subidas de nivel.
    /// </summary>
    public CFPTUpgradeDetailsData UpgradeDetailsData;

    /// <summary>
    /// Información particular de una carta por nivel.
    /// </summary>
    public List<CFPTCardLevelData> Levels;

    /// <summary>
    /// Constructor por defecto de la clase CFPTCardData.
    /// </summary>
    public CFPTCardData()
    {
        // Defaults make a new card a common attack spell with no targets and no levels; every
        // field is set in the editor asset.
        Id = string.Empty;
        Name = string.Empty;
        Rarity = CFPTCardRarity.Common;
        Category = CFPTCardCategory.Spell;
        Type = CFPTCardType.Attack;
        // Types starts empty, so HasType returns false until types are added.
        Types = new List<CFPTCardType>();
        DefaultTargets = CFPTCardTargets.None;
        CardEffectResourcesPath = string.Empty;
        CardThumbnaillResourcesPath = string.Empty;
        PredeployTime = 0f;
        AnimationTime = 0f;
        // Both flags default to true, so a new card can be interrupted and cancelled unless the
        // asset turns that off.
        CanBeInterrupted = true;
        CanBeCancelled = true;
        CardAnimationData = new CFPTCardAnimationData();
        Color = Color.white;
        ThumbnailBarColor = Color.white;
        UpgradeDetailsData = new CFPTUpgradeDetailsData();
        // Levels starts empty, so GetLevel returns null for any level until entries are added.
        Levels = new List<CFPTCardLevelData>();
    }

    /// <summary>
    /// Obtiene la información de un nivel en especial.
    /// </summary>
    /// <param name="level">Nivel que necesitamos obtener.</param>
    /// <returns>Nivel que ha sido buscado. null si no existe o se produjo algún error.</returns>
    public CFPTCardLevelData GetLevel(int level)
    {
        // Matches on each entry's Level field, not on its position in the list.
        CFPTCardLevelData result = null;

        if (Levels != null && level >= 0)
        {
            foreach (CFPTCardLevelData cardLevelData in Levels)
            {
                // The first entry with the requested Level wins, so duplicated level numbers hide
                // the later ones.
                if (cardLevelData != null && cardLevelData.Level == level)
                {
                    result = cardLevelData;
                    break;
                    
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Indica si la carta tiene o no el tipo especificado
    /// </summary>
    /// <param name="type">Tipo a comparar</param>
    public bool HasType(CFPTCardType type)
    {
        // A null or empty Types list means false; Type is not consulted, so a card has to list its
        // main type in Types to report it.
        return (Types != null && Types.Count > 0 && Types.Contains(type));
    }

    /// <summary>
    /// Clase CFPTCardShortDatailsData. Es la información adicional de una CFPTCard que permite mostrar los valores necesarios en la carta corta.
    /// </summary>
    [System.Serializable]
    public class CFPTCardShortDatailsData
    {
        /// <summary>
        /// Indica si se muestra el valor de la vida.
        /// </summary>
        public bool ShowHealth;

        /// <summary>
        /// Indica si se muestra el valor del tiempo de vida.
        /// </summary>
        public bool ShowLifetime;

        /// <summary>
        /// Indica si se muestra el valor del tiempo de despliegue.
        /// </summary>
        public bool ShowDeployTime;

        /// <summary>
        /// Indica si se muestra el valor del ataque/daño (si aplica).
        /// </summary>
        public bool ShowAttackDamage;

        /// <summary>
        /// Indica si se muestra el valor del ataque/daño excepto por HP (si aplica).
        /// </summary>
        public bool ShowAttackExtraPoints;

        /// <summary>
        /// Indica si se muestra el valor de velocidad de ataque (si aplica).
        /// </summary>
        public bool ShowAttackSpeed;

        /// <summary>
        /// Indica si se muestra el valor global de velocidad de ataque (si aplica).
        /// </summary>
        public bool ShowDamagePerSecond;

        /// <summary>
        /// Indica si se muestra el valor de velocidad (si aplica).
        /// </summary>
        public bool ShowSpeed;

        /// <summary>
        /// Indica si se muestra el valor de rango.
        /// </summary>
        public bool ShowRange;

        /// <summary>
        /// Indica si se muestra el valor de añadir mana (si aplica).
        /// </summary>
        public bool ShowAddMana;

        /// <summary>
        /// Indica si se muestra el valor de obtener mana (si aplica).
        /// </summary>
        public bool ShowManaSteal;

        /// <summary>
        /// Indica si se muestra el valor de curar (si aplica).
        /// </summary>
        public bool ShowHeal;

        /// <summary>
        /// Indica si se muestra el valor del tiempo de activación de la debilidad (usualmente para stun, freeze).
        /// </summary>
        public bool ShowDebuffLifetime;

        /// <summary>
        /// Indica si se muestra el valor de cancelar siguiente hechizo (si aplica).
        /// </summary>
        public bool ShowCancelNextSpell;

        /// <summary>
        /// Indica si se muestra el valor de absorver daño.
        /// </summary>
        public bool ShowDamageAbsortion;

        /// <summary>
        /// Indica si se muestra el valor de taunt de criatura.
        /// </summary>
        public bool ShowTaunt;

        /// <summary>
        /// Indica si se muestra el valor del stun de criatura.
        /// </summary>
        public bool ShowStun;

        /// <summary>
        /// Indica si se muestra el valor del congelar de criatura.
        /// </summary>
        public bool ShowFreeze;

        /// <summary>
        /// Indica si se muestra el valor de envenenar de criatura.
        /// </summary>
        public bool ShowPoison;

        /// <summary>
        /// Indica si se muestra el perder mana.
        /// </summary>
        public bool ShowLosingMana;

        /// <summary>
        /// Indica si se muestra el valor del recargar mana.
        /// </summary>
        public bool ShowRecharginMana;
    }
}

/// <summary>
/// Clase CFPTCardDescriptionData. Guarda la información de la descripción de una carta.
/// </summary>
[System.Serializable]
public class CFPTCardDescriptionData
{
    /// <summary>
    /// El id de la carta para señalar esta descripción.
    /// </summary>
    public string CardId;

    /// <summary>
    /// La descripción de una carta.
    /// </summary>
    public string CardDescription;

    /// <summary>
    /// Resource path for the card's info; empty by default, like the other fields.
    /// </summary>
    public string CardInfoResourcesPath;

    /// <summary>
    /// Constructor por defecto de CFPTCardDescriptionData.
    /// </summary>
    public CFPTCardDescriptionData()
    {
        // Every field starts empty rather than null, so a description never yields a null string.
        CardId = string.Empty;
        CardDescription = string.Empty;
        CardInfoResourcesPath = string.Empty;
    }
}

/// <summary>
/// Clase de datos correspondiente a un elemento CFPTCardLevelData. Define la información básica de un nivel de la carta.
/// </summary>
[System.Serializable]
public class CFPTCardLevelData
{
    /// <summary>
    /// Nivel de la carta.
    /// </summary>
    public int Level;

    /// <summary>
    /// Experiencia para alcanzar el siguiente nivel (si es 0, no se sube de nivel).
    /// </summary>
    public int ExperienceToNextLevel;

    /// <summary>
    /// Ruta de recurso usado en el nivel.
    /// </summary>
    public string GameCardResourcePath;

    /// <summary>
    /// Costo para usar la carta.
    /// </summary>
    public float Cost;

    /// <summary>
    /// Salud que da la carta.
    /// </summary>
    public float Health;

    /// <summary>
    /// Tiempo de subir la barra de mana.
    /// </summary>
    public float MaxSyncTime;

    /// <summary>
    /// Tiempo para desplegar la carta.
    /// </summary>
    public float DeployTime;

    /// <summary>
    /// Tiempo de enfriamiento.
    /// </summary>
    public float CooldownTime;

    /// <summary>
    /// Tiempo de vida.
    /// </summary>
    public float LifeTime;

    /// <summary>
    /// Indica si se muestra o no el tiempo de vida de la criatura en el lado del cliente.
    /// </summary>
    public bool ShowLifetime;

    /// <summary>
    /// Velocidad de ataque de la carta.
    /// </summary>
    public float AttackSpeed;

    /// <summary>
    /// Detalles para mostrar la información del nivel en pantalla. Usado en UpgradeCardDetailsView.
    /// </summary>
    public CFPTUpgradeDetailsData UpgradeByLevelDeatilsData;

    /// <summary>
    /// Ids de las acciones, si las hubiera.
    /// </summary>
    public List<CFPTCardLevelActionData> Actions;

    /// <summary>
    /// Constructor por defecto de la clase CFPTCardLevelData.
    /// </summary>
    public CFPTCardLevelData()
    {

        // Level is not set here, so it keeps the int default of 0.
        GameCardResourcePath = string.Empty;
        Cost = 0f;
        Health = 0f;
        ExperienceToNextLevel = 0;
        // MaxSyncTime is the only timing that defaults to 1 instead of 0.
        MaxSyncTime = 1f;
        DeployTime = 0f;
        CooldownTime = 0f;
        LifeTime = 0f;
        ShowLifetime = false;
        AttackSpeed = 0f;
        UpgradeByLevelDeatilsData = new CFPTUpgradeDetailsData();
        Actions = new List<CFPTCardLevelActionData>();
    }

    /// <summary>
    /// Obtiene la información de una acción en especial.
    /// </summary>
    /// <param name="actionId">Id de la acción.</param>
    public CFPTCardLevelActionData GetActionData(string actionId)
    {
        // Same lookup rules as CFPTActionsDB.GetActionData: a null or empty id gives null, and the
        // first matching Id wins.
        CFPTCardLevelActionData result = null;

        if (!string.IsNullOrEmpty(actionId) && Actions != null && Actions.Count > 0)
        {
            foreach (CFPTCardLevelActionData action in Actions)
            {
                // Null entries and entries with no Id are skipped.
                if (action != null && !string.IsNullOrEmpty(action.Id) && action.Id.Equals(actionId))
                {
                    result = action;
                    break;
                }
            }
        }

        return result;
    }
}

/// <summary>
/// Clase de datos correspondiente a un elemento CFPTCardLevelActionData. Define la información básica de una acción de la carta.
/// </summary>
[System.Serializable]
public class CFPTCardLevelActionData
{
    /// <summary>
    /// Id de la acción a ejecutar
    /// </summary>
    public string Id;

    /// <summary>
    /// Cantidad de valor a aplicar de la acción.
    /// </summary>
    public float Amount;

    /// <summary>
    /// Indica si la acción se debe de recuperar.
    /// </summary>
    public bool RestoreOnFinish;

    /// <summary>
    /// Constructor por defecto de la clase CFPTCardLevelActionData
    /// </summary>
    public CFPTCardLevelActionData()
    {
        // A new action has no Id, so GetActionData never finds it until an Id is given.
        Id = string.Empty;
        Amount = 0f;
        RestoreOnFinish = false;
    }
}

/// <summary>
/// Clase CFPTUpgradeDetailsData. Define los datos que se mostrarán en la upgrade de cartas.
/// </summary>
[System.Serializable]
public class CFPTUpgradeDetailsData
{
    /// <summary>
    /// Indica si se muestra el valor de la vida.
    /// </summary>
    public bool ShowHealth;

    /// <summary>
    /// Indica si se muestra el valor del tiempo de vida.
    /// </summary>
    public bool ShowLifetime;

    /// <summary>
    /// Indica si se muestra el valor del tiempo de despliegue.
    /// </summary>
    public bool ShowDeployTime;

    /// <summary>
    /// Indica si se muestra el valor del ataque/daño (si aplica).
    /// </summary>
    public bool ShowAttackDamage;

    /// <summary>
    /// Indica si se muestra el valor del ataque/daño excepto por HP (si aplica).
    /// </summary>
    public bool ShowAttackExtraPoints;

    /// <summary>
    /// Indica si se muestra el valor de velocidad de ataque (si aplica).
    /// </summary>
    public bool ShowAttackSpeed;

    /// <summary>
    /// Indica si se muestra el valor global de velocidad de ataque (si aplica).
    /// </summary>
    public bool ShowDamagePerSecond;

    /// <summary>
    /// Indica si se muestra el valor de velocidad (si aplica).
    /// </summary>
    public bool ShowSpeed;

    /// <summary>
    /// Indica si se muestra el valor de rango.
    /// </summary>
    public bool ShowRange;

    /// <summary>
    /// Indica si se muestra el valor de añadir mana (si aplica).
    /// </summary>
    public bool ShowAddMana;

    /// <summary>
    /// Indica si se muestra el valor de obtener mana (si aplica).
    /// </summary>
    public bool ShowManaSteal;

    /// <summary>
    /// Indica si se muestra el valor de curar (si aplica).
    /// </summary>
    public bool ShowHeal;

    /// <summary>
    /// Indica si se muestra el valor del healOverTime.
    /// </summary>
    public bool ShowHealOverTime;

    /// <summary>
    /// Indica si se muestra el valor del tiempo de activación de la debilidad (usualmente para stun, freeze).
    /// </summary>
    public bool ShowDebuffLifetime;

    /// <summary>
    /// Indica si se muestra el valor de cancelar siguiente hechizo (si aplica).
    /// </summary>
    public bool ShowCancelNextSpell;

    /// <summary>
    /// Indica si se muestra el valor de absorver daño.
    /// </summary>
    public bool ShowDamageAbsortion;

    /// <summary>
    /// Indica si se muestra el valor de taunt de criatura.
    /// </summary>
    public bool ShowTaunt;

    /// <summary>
    /// Indica si se muestra el valor del stun de criatura.
    /// </summary>
    public bool ShowStun;

    /// <summary>
    /// Indica si se muestra el valor del congelar de criatura.
    /// </summary>
    public bool ShowFreeze;

    /// <summary>
    /// Indica si se muestra el valor de envenenar de criatura.
    /// </summary>
    public bool ShowPoison;

    /// <summary>
    /// Indica si se muestra el perder mana.
    /// </summary>
    public bool ShowLosingMana;

    /// <summary>
    /// Indica si se muestra el valor del recargar mana.
    /// </summary>
    public bool ShowRecharginMana;

    /// <summary>
    /// Indica si se muestra el valor del ManaCost.
    /// </summary>
    public bool ShowCost;

    /// <summary>
    /// Indica si se muestra la reducción de coste de mana de la carta.
    /// </summary>
    public bool ShowManaCostReduction;
}
