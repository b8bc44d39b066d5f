/*
 * Limits the actions panel to creature cards. A card qualifies only if the card and its CardData
 * exist and its category is Creature.
 */
using UnityEngine;

public class CFPTUICreatureActionsController : CFPTUIActionsController
{
    #region CFPTUIActionsController implementation

    public override bool IsValidGameCard(CFPTGameCard gameCard)
    {
        bool IsValid = (gameCard != null) && (gameCard.CardData != null) && (gameCard.CardData.Category == CFPTCardCategory.Creature);
        return IsValid;
    }
    #endregion
}
