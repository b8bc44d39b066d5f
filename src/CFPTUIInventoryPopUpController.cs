/*
 * Inventory pop-up that switches between the owned-cards lists and a card-replacement view, driven
 * by static events from the card slots and the player manager. Each time it is shown it
 * re-initializes: player info, deck configuration, owned and not-found cards are shown, the
 * replace view is hidden, and the scroll returns to the top. A card marked ready to use hides the
 * lists and opens the replace view for that card. Closing that view, or saving a new deck
 * configuration, brings the lists back; the save also re-runs Init(true). A card info request
 * opens CardInfoPopUp.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIInventoryPopUpController : UIPopUpController
{
    public CFPTUIDeckConfigurationController DeckConfigurationController;

    public CFPTUIOwnedCardsController OwnedCardsController;

    public CFPTUICardsNotFoundController CardsNotFoundController;

    public GameObject OwnedCardsTitleContent;


    public CFPTUICardForReplaceController CardForReplaceController;

    public CFPTUIPlayerInfoController PlayerInfoController;

    public CFPTUICardInfoPopUpController CardInfoPopUp;

    public ScrollRect Scroll;

    public GameObject DeckSection;

    public GameObject SkillsSection;
    #region Initialization Methods

    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTUIInventoryCardController.OnCardInfoSelected += CFPTUIInventoryCardController_OnCardInfoSelected;
        CFPTUIInventoryCardController.OnCardReadyToUse += CFPTUIInventoryCardController_OnCardReadyToUse;
        CFPTPlayerManagerImpl.OnNewDeckConfigurationSaved += CFPTPlayerManager_Instance_OnNewDeckConfigurationSaved;
        CFPTUICardForReplaceController.OnUseCardClosed += CFPTUICardForReplaceController_OnUseCardClosed;
    }

    protected override void UnBindEvents()
    {
        CFPTUIInventoryCardController.OnCardInfoSelected -= CFPTUIInventoryCardController_OnCardInfoSelected;
        CFPTUIInventoryCardController.OnCardReadyToUse -= CFPTUIInventoryCardController_OnCardReadyToUse;
        CFPTPlayerManagerImpl.OnNewDeckConfigurationSaved -= CFPTPlayerManager_Instance_OnNewDeckConfigurationSaved;
        CFPTUICardForReplaceController.OnUseCardClosed -= CFPTUICardForReplaceController_OnUseCardClosed;
        base.UnBindEvents();
    }


    protected override void InitControllers()
    {
        base.InitControllers();

        if (PlayerInfoController != null)
        {
            PlayerInfoController.Init(true);
        }
        if (DeckConfigurationController != null)
        { 
            DeckConfigurationController.Init(true);
            DeckConfigurationController.gameObject.SetActive(true);
        }

        if (OwnedCardsController != null)
        {
            OwnedCardsController.Init(true);
            OwnedCardsController.gameObject.SetActive(true);
        }

        if (OwnedCardsTitleContent != null)
        {
            OwnedCardsTitleContent.SetActive(true);
        }

        if (CardsNotFoundController != null)
        {
            CardsNotFoundController.Init(true);
            CardsNotFoundController.gameObject.SetActive(true);
        }

        if (CardForReplaceController != null)
        {
            // The replace view starts hidden; only OnCardReadyToUse opens it.
            CardForReplaceController.gameObject.SetActive(false);
        }

        if (Scroll != null)
        {
            // A value of 1 is the top of the ScrollRect content.
            Scroll.verticalNormalizedPosition = 1;
        }
    }


    protected override void ShowActions()
    {
        base.ShowActions();
        // Init(true) on every show means reopening the pop-up reloads all sub-controllers from
        // current data.
        Init(true);

    }

    #endregion


    public void ShowCharacters()
    {

        // Hides both the deck and the skills sections.
        if (DeckSection != null)
        {
            DeckSection.SetActive(false);
        }
        if (SkillsSection != null)
        {
            SkillsSection.SetActive(false);
        }
    }

    public void GoToMain()
    {

        // Leaves the inventory by closing this pop-up.
        Close();
    }
    #region Event Handlers

    protected void CFPTUIInventoryCardController_OnCardInfoSelected(string cardId)
    {
        // A null or empty id is ignored and the info pop-up stays closed.
        if (CardInfoPopUp != null && !string.IsNullOrEmpty(cardId))
        {
            CardInfoPopUp.CardId = cardId;
            CardInfoPopUp.Show();
        }
    }

    protected void CFPTUIInventoryCardController_OnCardReadyToUse(string cardId)
    {
        if (OwnedCardsTitleContent != null)
        {
            OwnedCardsTitleContent.SetActive(false);
        }
        if (OwnedCardsController != null)
        {
            OwnedCardsController.gameObject.SetActive(false);
        }

        if (CardsNotFoundController != null)
        {
            CardsNotFoundController.gameObject.SetActive(false);
        }

        if (CardForReplaceController != null)
        {
            // CardId is set before Init(true) so the replace view loads the chosen card.
            CardForReplaceController.CardId = cardId;
            CardForReplaceController.Init(true);
            
            CardForReplaceController.gameObject.SetActive(true);
        }

        if (Scroll != null)
        {
            Scroll.verticalNormalizedPosition = 1;
        }
    }

    protected void CFPTUICardForReplaceController_OnUseCardClosed(string cardId)
    {
        // Restores the list layout that OnCardReadyToUse hid; the card slots also handle this same
        // event and unselect themselves.
        if (OwnedCardsTitleContent != null)
        {
            OwnedCardsTitleContent.SetActive(true);
        }
        if (OwnedCardsController != null)
        {
            OwnedCardsController.gameObject.SetActive(true);
        }

        if (CardsNotFoundController != null)
        {
            CardsNotFoundController.gameObject.SetActive(true);
        }

        if (CardForReplaceController != null)
        {
            CardForReplaceController.gameObject.SetActive(false);
        }

        if (Scroll != null)
        {
            Scroll.verticalNormalizedPosition = 1;
        }
    }

    protected void CFPTPlayerManager_Instance_OnNewDeckConfigurationSaved()
    {
        if (CardForReplaceController != null)
        {
            CardForReplaceController.gameObject.SetActive(false);
        }

        if (OwnedCardsTitleContent != null)
        {
            OwnedCardsTitleContent.SetActive(true);
        }
        if (OwnedCardsController != null)
        {
            OwnedCardsController.gameObject.SetActive(true);
        }

        if (CardsNotFoundController != null)
        {
            CardsNotFoundController.gameObject.SetActive(true);
        }

        // After the lists are restored, Init(true) re-initializes the sub-controllers so the deck
        // and owned cards reflect the saved configuration.
        Init(true);
    }

    #endregion
}
