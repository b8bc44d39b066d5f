/*
 * Selecting a not-found card marks it selected and shows its info, replacing the base selection.
 */
using UnityEngine;

public class CFPTUINotFoundInventoryCardController : CFPTUIInventoryCardController
{
    #region Methods

    /// <summary>
    /// Selects the card.
    /// </summary>
    public override void SelectCard()
    {
        isSelected = true;

        ShowCardInfo();
    }

    #endregion
}
