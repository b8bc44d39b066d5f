/*
 * One card slot in the inventory screen; it switches between a normal view and a selected view
 * with action buttons, and it reports the user's choices through static events that the inventory
 * list and pop-up handle. In normal mode, selecting a slot announces it as selected, and the list
 * then unselects every other slot. When isReadyToChange is set, selecting a slot announces it as
 * the card to replace instead. Using the card, opening its info, or closing the replace view
 * returns the slot to its unselected state. Button visibility depends on whether the card is in
 * the first owned deck and whether the player manager allows an upgrade.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIInventoryCardController : CFPTUICardBaseController
{
    /// <summary>
    /// UI Container with mana cost
    /// </summary>
    public GameObject ManaCostContent;

    /// <summary>
    /// Image of the card shown when it is selected
    /// </summary>
    public Image SelectedCardImage;

    /// <summary>
    /// UI to display when card is selected
    /// </summary>
    public GameObject SelectedCardContent;



    /// <summary>
    /// isSelected is true only from a normal-mode SelectCard until the next use, info, unselect or
    /// replace-close; isReadyToChange is set from outside, for example by the list's
    /// SetCardsReadyToChange, and changes what SelectCard does.
    /// </summary>
    public bool isSelected = false;
    public bool isReadyToChange = false;
    public GameObject UseButton;
    public GameObject InfoButton;
    public GameObject UpgradeButton;

    /// <summary>
    /// Card has been selected from the inventory
    /// </summary>
    /// <param name="cardID"> Id of the selected card</param>
    public static event Action<string> OnCardSelected;

    /// <summary>
    /// Card info has been selected from the inventory
    /// </summary>
    /// <param name="cardID"> Id of the selected card</param>
    public static event Action<string> OnCardInfoSelected;

    /// <summary>
    /// Card is ready to be used from the inventory
    /// </summary>
    /// <param name="cardID"> Id of the selected card</param>
    public static event Action<string> OnCardReadyToUse;

    /// <summary>
    /// Card has ben selected to be replaced in inventory
    /// </summary>
    /// <param name="cardID"> Id of the selected card</param>
    public static event Action<string> OnCardToReplaceSelected;


    #region Initialization Methods

    protected override void BindEvents()
    {
        base.BindEvents();
        // Both events are static, so every slot reacts: all slots unselect when the replace view
        // closes.
        CFPTUICardForReplaceController.OnUseCardClosed += CFPTUICardForReplaceController_OnUseCardClose;
        CFPTPlayerManagerImpl.OnCardUpgraded += CFPTPlayerManagerImpl_OnCardUpgrade;
    }

    protected override void UnBindEvents()
    {
        base.UnBindEvents();
        CFPTUICardForReplaceController.OnUseCardClosed -= CFPTUICardForReplaceController_OnUseCardClose;
        CFPTPlayerManagerImpl.OnCardUpgraded -= CFPTPlayerManagerImpl_OnCardUpgrade;
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        isSelected = false;
        isReadyToChange = false;

        if (SelectedCardContent != null)
        {
            SelectedCardContent.SetActive(false);
        }

        // The experience display is shown only when this slot has a card id assigned.
        if (CardExperienceController != null && !string.IsNullOrEmpty(CardId))
        {
            CardExperienceController.gameObject.SetActive(true);
        }

        Refresh();
    }

    #endregion

    #region Public Methods

    public override void Refresh()
    {
        base.Refresh();

        // Needs both card and level data to be loaded; if either is missing, the buttons, cost,
        // images and background keep their previous state.
        if (cardData != null && cardLevelData != null)
        {
            ActivateButtons();

            if (CardCost != null && ManaCostContent != null)
            {
                CardCost.text = cardLevelData.Cost.ToString();
                ManaCostContent.SetActive(true);
            }

            if (CardImage != null)
            {
                CardImage.type = Image.Type.Simple;
                CardImage.preserveAspect = true;
            }

            if(SelectedCardImage != null)
            {
                // The selected view shows the sprite for the card's current level, so it changes
                // after an upgrade refresh.
                SelectedCardImage.overrideSprite = Singleton<CFPTCardManagerImpl>.Instance.GetCardSprite(cardData.Id, cardLevelData.Level);
            }

            if (CardBackgroundImage != null)
            {
                CardBackgroundImage.color = cardData.Color;
                CardBackgroundImage.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Raises OnCardReadyToUse whether or not the slot is selected; the pop-up handles it by
    /// opening the replace view for this card. The slot then returns to its unselected view.
    /// </summary>
    public void UseCard()
    {
        if (OnCardReadyToUse != null)
        {
            OnCardReadyToUse(CardId);
        }

        isSelected = false;

        if (SelectedCardContent != null)
        {
            SelectedCardContent.SetActive(false);
        }

        if (CardExperienceController != null)
        {
            CardExperienceController.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Performs the same reset as UseCard but raises no event; it runs when the replace view
    /// closes.
    /// </summary>
    protected void UnuseCard()
    {
        isSelected = false;

        if (SelectedCardContent != null)
        {
            SelectedCardContent.SetActive(false);
        }

        if (CardExperienceController != null)
        {
            CardExperienceController.gameObject.SetActive(true);
        }
    }

    public void ShowCardInfo()
    {
        // Acts only while selected; the info event is handled by the pop-up, which opens the card
        // info for this id.
        if (isSelected)
        {
            if (OnCardInfoSelected != null)
            {
                OnCardInfoSelected(CardId);
            }

            isSelected = false;

            if (SelectedCardContent != null)
            {
                SelectedCardContent.SetActive(false);
            }

            if (CardExperienceController != null)
            {
                CardExperienceController.gameObject.SetActive(true);
            }
        }
    }

    public virtual void SelectCard()
    {
        // Buttons are updated before either branch, so the selected view appears with the current
        // deck and upgrade state.
        ActivateButtons();

        if (!isReadyToChange)
        {
            // The event is raised before isSelected is set. The list then calls UnSelectCard on
            // every slot, and this slot is left alone because its id matches the selected id.
            NotifyOnCardSelected(CardId);

            isSelected = true;

            if (SelectedCardContent != null)
            {
                SelectedCardContent.SetActive(true);
            }

            if (CardExperienceController != null)
            {
                CardExperienceController.gameObject.SetActive(false);
            }
        }
        else
        {
            // In replace mode the slot only announces itself and stays in the unselected view.
            NotifyOnCardToReplaceSelected(CardId);


            isSelected = false;

            if (SelectedCardContent != null)
            {
                SelectedCardContent.SetActive(false);
            }

            if (CardExperienceController != null)
            {
                CardExperienceController.gameObject.SetActive(true);
            }

        }
    }

    public void UnSelectCard(string selectedCardID)
    {
        // Only a selected slot whose id differs from the newly selected one is reset.
        if (isSelected && !string.Equals(CardId, selectedCardID))
        {
            isSelected = false;

            if (SelectedCardContent != null)
            {
                SelectedCardContent.SetActive(false);
            }

            if (CardExperienceController != null)
            {
                CardExperienceController.gameObject.SetActive(true);
            }
        }
    }

    #endregion

    #region Private Methods

    protected void NotifyOnCardSelected(string cardId)
    {
        if (OnCardSelected != null)
        {
            OnCardSelected(cardId);
        }
    }

    protected void NotifyOnCardToReplaceSelected(string cardId)
    {
        if (OnCardToReplaceSelected != null)
        {
            OnCardToReplaceSelected(cardId);
        }
    }

    #endregion

    #region Event Handlers

    protected void CFPTUICardForReplaceController_OnUseCardClose(string cardId)
    {
        UnuseCard();
    }

    protected void CFPTPlayerManagerImpl_OnCardUpgrade(string cardId)
    {
        // Every slot reloads its data and refreshes on any upgrade, because cardId is not compared
        // with this slot's CardId.
        LoadCardData();
        Refresh();
    }
    #endregion

    protected void ActivateButtons()
    {
        bool isInDeck = false;
        bool toUpgrade = false;

        toUpgrade = Singleton<CFPTPlayerManagerImpl>.Instance.CanUpgradeCard(CardId);
       

        // Only the first owned deck is checked; a card already in it hides UseButton.
        if (Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.OwnedDecks[0].Cards.Contains(CardId))
        {
            isInDeck = true;
        }

        if(UseButton!= null)
            UseButton.gameObject.SetActive(!isInDeck);

        // Info and Upgrade are exclusive, so exactly one of them is shown, depending on
        // CanUpgradeCard.
        if(InfoButton!= null)
            InfoButton.gameObject.SetActive(!toUpgrade);

        if (UpgradeButton != null)
            UpgradeButton.gameObject.SetActive(toUpgrade);
    }
}
