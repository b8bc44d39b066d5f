/*
 * Popup that shows a card's details, upgrade controls and a card-specific stats panel for CardId.
 * Each time it is shown it reinitializes: it pushes CardId to the card and upgrade children and
 * instantiates a stats prefab loaded from the path in the card's description data. Closing
 * destroys that instance, and any card upgrade refreshes the popup and opens the upgrade popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICardInfoPopUpController : UIPopUpController
{
    public CFPTUICardInfoController CardController;
    public CFPTUICardUpgradeController CardUpgradeController;

    public string CardId;

    public CFPTUICardUpgradePopUp CardUpgradePopUp;

    public RectTransform CardStatsInfoContent;

    protected CFPTUICardInfoStatsController cardInfoStatsController;

    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTPlayerManagerImpl.OnCardUpgraded += CFPTPlayerManagerImpl_OnCardUpgrade;
    }


    protected override void UnBindEvents()
    {
        CFPTPlayerManagerImpl.OnCardUpgraded -= CFPTPlayerManagerImpl_OnCardUpgrade;
        base.UnBindEvents();
    }

    protected override void ShowActions()
    {
        base.ShowActions();
        // Init(true) is called on every show, so a changed CardId is picked up each time.
        Init(true);
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        if (CardController != null)
        {
            CardController.CardId = CardId;
            CardController.Init(true);
        }

        if (CardUpgradeController != null)
        {
            CardUpgradeController.SetNewCardId(CardId);
            CardUpgradeController.Init(true);
        }

        if (!string.IsNullOrEmpty(CardId) && CardStatsInfoContent != null)
        {
            CFPTCardDescriptionData cardDescriptionData = Singleton<CFPTDataManagerImpl>.Instance.GetCardDescription(CardId);
            if (cardDescriptionData != null)
            {
                // The prefab comes from Resources. When the description or the prefab is missing,
                // no stats panel is added.
                cardInfoStatsController = Resources.Load<CFPTUICardInfoStatsController>(cardDescriptionData.CardInfoResourcesPath);
                if (cardInfoStatsController != null)
                {
                    cardInfoStatsController = Instantiate(cardInfoStatsController, CardStatsInfoContent);

                    // Scale and position are reset after parenting so the panel sits at the
                    // content origin at its own size. CardId is set before Init so the panel works
                    // on this card.
                    cardInfoStatsController.transform.localScale = Vector3.one;
                    cardInfoStatsController.transform.localPosition = Vector3.zero;
                    cardInfoStatsController.CardId = CardId;
                    cardInfoStatsController.Init();
                }
            }
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        if (CardController != null)
        {
            CardController.CardId = CardId;
            CardController.LoadCardData();
            CardController.Refresh();
        }

        if (CardUpgradeController != null)
        {
            CardUpgradeController.SetNewCardId(CardId);
            CardUpgradeController.Refresh();
        }
    }

    protected override void CloseActions()
    {
        // The instance is destroyed here because each InitControllers run instantiates a new one
        // under CardStatsInfoContent.
        if (cardInfoStatsController != null)
        {
            Destroy(cardInfoStatsController.gameObject);
            cardInfoStatsController = null;
        }
        base.CloseActions();
    }


    protected void CFPTPlayerManagerImpl_OnCardUpgrade(string cardId)
    {
        Refresh();

        if (CardUpgradePopUp != null)
        {
            // The upgrade popup opens for this popup's CardId, not for the upgraded cardId passed
            // in.
            CardUpgradePopUp.CardId = CardId;
            CardUpgradePopUp.Show();
        }
    }
}
