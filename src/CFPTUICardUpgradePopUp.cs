/*
 * Pop-up presenting a card's image, name, level and stats. ShowActions forces Init on every show
 * and plays the CardUpgrade sound. LoadControllers fetches the card data for CardId, and
 * InitControllers points the stats list at the same card before Refresh fills in the image, name
 * and level.
 */
using UnityEngine.UI;

public class CFPTUICardUpgradePopUp : UIPopUpController
{
    public string CardId;
    public CFPTUICardStatsListController StatsListController;
    public Image CardImage;
    public Text CardLevelText;
    public Text CardNameText;

    protected CFPTCardData cardData;

    protected override void ShowActions()
    {
        base.ShowActions();

        Init(true);

        Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent("CardUpgrade", gameObject);
    }

    protected override void LoadControllers()
    {
        base.LoadControllers();

        // With an empty CardId the previous cardData stays, so the pop-up keeps showing the last
        // card.
        if(!string.IsNullOrEmpty(CardId))
        {
            cardData = Singleton<CFPTCardManagerImpl>.Instance.GetCardData(CardId);
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        // The stats needs to be initilize here for avoid problems with title elements
        if(StatsListController != null)
        {
            // The stats list gets the same CardId before it is forced to initialize, so it matches
            // the card shown.
            StatsListController.CardId = CardId;
            StatsListController.Init(true);
        }

        Refresh();
    }

    public override void Refresh()
    {
        if(cardData != null)
        {
            if(CardImage != null)
            {
                CardImage.overrideSprite = Singleton<CFPTCardManagerImpl>.Instance.GetCardSprite(cardData.Id, 0);
            }

            if(CardNameText != null)
            {
                CardNameText.text = cardData.Name;
            }

            if(CardLevelText != null)
            {
                CFPTPlayerCardData playerCardData = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerCard(cardData.Id);
                if(playerCardData != null)
                {
                    // Levels are stored from zero, so a stored Level 0 reads "Level 1". A card the
                    // player does not own leaves the old text in place.
                    CardLevelText.text = "Level " + (playerCardData.Level+1);
                }
            }
        }
    }
}
