/*
 * Deck editor built on the inventory card list, with cardIds taken from the player's selected
 * deck. OnCardReadyToUse stores the chosen card and puts the cards into change mode.
 * OnCardToReplaceSelected swaps the first deck entry holding the target id for the stored card,
 * saves the deck configuration and tracks the change. OnUseCardClosed clears the stored card and
 * leaves change mode. OnCardUpgraded reloads every card view, and Refresh also writes the average
 * mana cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIDeckConfigurationController : CFPTUIInventoryCardsController
{
    protected CFPTDeckData currentDeckData;
    /// <summary>
    /// Id of the card waiting to enter the deck; set to null when the replace view closes.
    /// </summary>
    protected string cardForReplace;

    public Text AverageManaCostText;

    #region Initialization

    protected override void BindEvents()
    {
        base.BindEvents();

        CFPTUIInventoryCardController.OnCardReadyToUse += CFPTUIInventoryCardController_OnCardReadyToUse;
        CFPTUIInventoryCardController.OnCardToReplaceSelected += CFPTUIInventoryCardController_OnCardToReplaceSelected;
        CFPTUICardForReplaceController.OnUseCardClosed += CFPTUICardForReplaceController_OnUseCardClosed;
        CFPTPlayerManagerImpl.OnCardUpgraded += CFPTPlayerManagerImpl_OnCardUpgraded;
    }

    protected override void UnBindEvents()
    {
        // Handlers are removed before the base unbinds, the reverse of the binding order.
        CFPTUIInventoryCardController.OnCardReadyToUse -= CFPTUIInventoryCardController_OnCardReadyToUse;
        CFPTUIInventoryCardController.OnCardToReplaceSelected -= CFPTUIInventoryCardController_OnCardToReplaceSelected;
        CFPTUICardForReplaceController.OnUseCardClosed -= CFPTUICardForReplaceController_OnUseCardClosed;
        CFPTPlayerManagerImpl.OnCardUpgraded -= CFPTPlayerManagerImpl_OnCardUpgraded;

        base.UnBindEvents();
    }

    protected override void LoadControllers()
    {
        base.LoadControllers();

        // The card ids and card views are only built when PlayerData is set.
        if (this.PlayerData != null)
        {
            GetCardsIds();
            InitializeCards();
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        if (AverageManaCostText != null)
            AverageManaCostText.text = GetAvegareManaCost();
    }
    #endregion

    #region Base Overrides

    /// <summary>
    /// The base ids are replaced by the selected deck's card list only when that deck has at least
    /// one card.
    /// </summary>
    protected override void GetCardsIds()
    {
        base.GetCardsIds();

        currentDeckData = Singleton<CFPTPlayerManagerImpl>.Instance.GetSelectedDeckData();
        if (currentDeckData != null && (currentDeckData.Cards != null) && (currentDeckData.Cards.Count > 0))
            cardIds = currentDeckData.Cards;
    }
    #endregion

    #region Event Handlers

    protected void CFPTUIInventoryCardController_OnCardReadyToUse(string cardId)
    { 
        // An empty id keeps the previously stored card but still switches the cards into change
        // mode.
        if (!string.IsNullOrEmpty(cardId))
            cardForReplace = cardId;

        SetCardsReadyToChange(true);
    }

    protected void CFPTUICardForReplaceController_OnUseCardClosed(string cardId)
    {
        cardForReplace = null;        

        SetCardsReadyToChange(false);
    }

    protected void CFPTUIInventoryCardController_OnCardToReplaceSelected(string cardToReplaceId)
    {
        if (!string.IsNullOrEmpty(cardToReplaceId))
        {
            // Only the first matching entry is replaced. If the id is not in the deck, the list is
            // unchanged but is still saved and tracked.
            for (int i = 0; i < cardIds.Count; i++)
            {
                var cardId = cardIds[i];
                if (!string.IsNullOrEmpty(cardId) && cardId.Equals(cardToReplaceId))
                {
                    cardIds[i] = cardForReplace; //replace card!
                    break;
                }
            }

            // Saved at the index of the selected deck that cardIds came from.
            Singleton<CFPTPlayerManagerImpl>.Instance.SetDeckConfiguration(Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.OwnedDecks.IndexOf(currentDeckData), cardIds);
            // Recorded as the incoming card followed by the card it replaced.
            Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackCardChanged(cardForReplace, cardToReplaceId);
        }
    }

    protected void CFPTPlayerManagerImpl_OnCardUpgraded(string cardId)
    {
        // Each card view reloads its data so upgraded values show, and then the average is
        // recalculated.
        if ((Cards != null) && (Cards.Count > 0))
            foreach (CFPTUIInventoryCardController controller in Cards)
            {
                controller.LoadCardData();
                controller.Refresh();
            }

        Refresh();
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Returns the average mana cost text of the deck cards
    /// </summary>
    protected string GetAvegareManaCost()
    {
        string manaCostText = "Average Mana Cost: ";

        if ((Cards != null) && (Cards.Count > 0))
        {
            float totalAmount = 0;
            float totalCards = 0;
            foreach (CFPTUIInventoryCardController controller in Cards)
                if (controller != null && !string.IsNullOrEmpty(controller.CardId))
                {
                    totalAmount += controller.GetCardManaCost();
                    totalCards++;
                }

            // For example, costs 3, 4 and 5 on three views with ids give 12 / 3 = 4, written as
            // "4.0" by "N1". Views with an empty CardId are skipped, no counted view gives 0, and
            // an empty Cards list returns only the prefix.
            float average = totalCards > 0 ? totalAmount / totalCards : 0;
            manaCostText += average.ToString("N1");
        }

        return manaCostText;
    }
    #endregion
}
