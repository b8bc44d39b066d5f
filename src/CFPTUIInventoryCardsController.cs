/*
 * Holds the inventory card slots and fills them by index from cardIds, a list that subclasses are
 * expected to fill through the virtual GetCardsIds. It listens for a card selection and tells
 * every slot to unselect unless its id matches the selected one. It can also switch all slots into
 * replace mode at once, which changes what selecting a slot announces.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIInventoryCardsController : UIController
{
    #region Public Var
    #region Controllers 

    /// <summary>
    /// List of the cards haves 
    /// </summary>
    public List<CFPTUIInventoryCardController> Cards;

   

    #endregion
    #endregion

    #region Protected Var

    #region Controllers


    /// <summary>
    /// Player Data
    /// </summary>
    protected CFPTPlayerData PlayerData;

    /// <summary>
    /// Maps onto Cards by position: cardIds[i] is assigned to Cards[i].
    /// </summary>
    protected List<string> cardIds;

    #endregion
    #endregion

    #region Initialization Methods

    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTUIInventoryCardController.OnCardSelected += CFPTUIInventoryCardController_OnDeckCardSelected;
    }

    protected override void UnBindEvents()
    {
        CFPTUIInventoryCardController.OnCardSelected -= CFPTUIInventoryCardController_OnDeckCardSelected;
        base.UnBindEvents();
    }

    protected override void LoadControllers()
    {
        base.LoadControllers();
        // The player data is cached once here, when controllers load.
        PlayerData = Singleton<CFPTPlayerManagerImpl>.Instance.Player;
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        Refresh();
    }

    #endregion

    #region Cards Manage Methods

    public virtual void InstantiateCards()
    {
    }

    public virtual void InitializeCards()
    {
        // Slots are filled only when there are at least as many slots as ids; for example, 8 ids
        // and 6 slots fill nothing. An empty id skips its slot, which keeps its previous content.
        if (Cards != null && Cards.Count > 0 && cardIds != null && cardIds.Count > 0 && cardIds.Count <= Cards.Count)
        {
            for (int i = 0; i < cardIds.Count; i++)
            {
                string cardId = cardIds[i];
                if (!string.IsNullOrEmpty(cardId))
                {
                    Cards[i].CardId = cardId;
                    // The selected view is hidden before Init(true) forces the slot to reload for
                    // its new id.
                    Cards[i].SelectedCardContent.gameObject.SetActive(false);
                    Cards[i].Init(true);
                }
            }
        }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Gets the Ids of the Decks cards
    /// </summary>
    protected virtual void GetCardsIds()
    {

    }

    public virtual void SetCardsReadyToChange(bool readyToChange)
    {
        if (Cards != null && Cards.Count > 0)
        {
            foreach (CFPTUIInventoryCardController c in Cards)
            {
                if (c != null)
                {
                    c.isReadyToChange = readyToChange;
                }
            }
        }
    }

    #endregion



    #region Private Methods

    /// <summary>
    /// Remove interactive cards from
    /// </summary>
    protected virtual void CleanCards()
    {
        // The count is read once, and index 0 is destroyed each time because DestroyImmediate
        // removes the child at once and the rest shift down; for example, 3 children take 3
        // passes.
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);

        }
    }

    #endregion

    #region Event Handlers

    protected virtual void CFPTUIInventoryCardController_OnDeckCardSelected(string selectedCardId)
    {
        if (Cards != null && Cards.Count > 0)
        {
            foreach (CFPTUIInventoryCardController c in Cards)
            {
                if (c != null)
                {
                    // Broadcast to every slot; each one decides for itself whether to unselect.
                    c.UnSelectCard(selectedCardId);
                }
            }
        }
    }

    #endregion
}
