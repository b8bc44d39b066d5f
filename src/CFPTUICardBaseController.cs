/*
 * Shows one card's stats for the player's current level of that card. LoadControllers resolves
 * CardId into card data and level data through the card and player managers. InitControllers and
 * Refresh hand the same id to the experience controller. Refresh writes each assigned text or
 * image from the loaded data. GetCardManaCost and AddPlusIndicator expose parts of that data to
 * subclasses and callers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICardBaseController : UIController
{
    //Constants
    protected const string LEVEL_FORMAT = "Level {0}";

    //Inspector

    /// <summary>
    /// Card image.
    /// </summary>
    public Image CardImage;

    /// <summary>
    /// Background image.
    /// </summary>
    public Image CardBackgroundImage;

    /// <summary>
    /// Name of the card.
    /// </summary>
    public Text CardName;

    /// <summary>
    /// Cost of the card.
    /// </summary>
    public Text CardCost;

    /// <summary>
    /// Amount value text.
    /// </summary>
    public Text CardAmount;

    /// <summary>
    /// Deploy time value text.
    /// </summary>
    public Text CardDeployTime;

    /// <summary>
    /// Duration value text.
    /// </summary>
    public Text CardDuration;

    /// <summary>
    /// Level text.
    /// </summary>
    public Text CardLevel;

    /// <summary>
    /// Card description.
    /// </summary>
    public Text CardDescription;

    /// <summary>
    /// Card type
    /// </summary>
    public Text CardType;

    /// <summary>
    /// Card rarity.
    /// </summary>
    public Text CardRarity;

    /// <summary>
    /// Card to set.
    /// </summary>
    public string CardId;

    /// <summary>
    /// Experience controller.
    /// </summary>
    public CFPTUICardExperienceController CardExperienceController;

    //Private properties.

    /// <summary>
    /// Card data.
    /// </summary>
    protected CFPTCardData cardData;

    /// <summary>
    /// Card level data.
    /// </summary>
    protected CFPTCardLevelData cardLevelData;

    //Protected and private methods

    /// <summary>
    /// Loads UI controllers.
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();

        // Card and level data are loaded here once, so a changed CardId needs LoadCardData or a
        // new Init before Refresh shows it.
        LoadCardData();

        if (CardExperienceController == null)
        {
            CardExperienceController = GameObjecUtils.GetComponentInHierarchy<CFPTUICardExperienceController>(gameObject, true);
        }
    }

    /// <summary>
    /// Inits UI text controllers.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();

        if (CardExperienceController != null)
        {
            // The experience controller gets the card id before its own Init.
            CardExperienceController.SetNewCardId(CardId);
            CardExperienceController.Init(true);
        }
    }

    /// <summary>
    /// Refresh UI controllers.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        //Refresh data.
        if (cardData != null && cardLevelData != null)
        {
            // Every widget below is written only when both card data and level data loaded;
            // otherwise Refresh leaves them unchanged.
            if (CardImage != null && cardData != null)
            {
                // The sprite is looked up by card id and level, so each level can show its own
                // art.
                CardImage.overrideSprite = Singleton<CFPTCardManagerImpl>.Instance.GetCardSprite(cardData.Id, cardLevelData.Level);
            }

            if (CardBackgroundImage != null && cardData != null)
            {
                CardBackgroundImage.color = cardData.Color;
            }

            if (CardName != null)
            {
                // An empty name falls back to the card id.
                CardName.text = !string.IsNullOrEmpty(cardData.Name) ? cardData.Name : cardData.Id;
            }

            if (CardCost != null)
            {
                CardCost.text = cardLevelData.Cost.ToString();
            }

            if (CardAmount != null)
            {
                // The shown amount is the largest Amount among the level's actions, starting from
                // 0, so negative amounts never show. For example, actions of 3.25 and 5 show
                // "5.0", or "+5.0" for a Defense card.
                float maxAmount = 0f;
                List<CFPTCardLevelActionData> amountActions = cardLevelData.Actions;

                foreach (CFPTCardLevelActionData actionData in amountActions)
                {
                    if (actionData != null)
                    {
                        if (actionData.Amount > maxAmount)
                        {
                            maxAmount = actionData.Amount;
                        }
                    }
                }

                // No positive amount shows "- -" instead of a number.
                if (maxAmount == 0f)
                {
                    CardAmount.text = "- -";
                }
                else
                {
                    CardAmount.text = (AddPlusIndicator() ? "+" : string.Empty) + maxAmount.ToString("N1");
                }
            }

            if (CardDeployTime != null)
            {
                CardDeployTime.text = cardLevelData.DeployTime.ToString("N1");
            }

            if (CardDuration != null)
            {
                CardDuration.text = cardLevelData.LifeTime.ToString("N1");
            }

            if (CardLevel != null)
            {
                // Stored levels start at 0, so level 0 is shown as "Level 1".
                CardLevel.text = string.Format(LEVEL_FORMAT, (cardLevelData.Level + 1).ToString());
            }

            if (CardExperienceController != null)
            {
                CardExperienceController.SetNewCardId(CardId);
                CardExperienceController.Refresh();
            }

            if (CardDescription != null)
            {
                // The description is fetched from the data manager by CardId on each refresh, not
                // from cardData.
                CardDescription.text = Singleton<CFPTDataManagerImpl>.Instance.GetCardDescription(CardId).CardDescription;
            }

            if (CardType != null)
            {
                CardType.text = "Type: " + cardData.Type.ToString();
            }

            if (CardRarity != null)
            {
                CardRarity.text = "Rarity: " + cardData.Rarity.ToString();
            }
        }
    }

    public virtual void LoadCardData()
    {
        if (!string.IsNullOrEmpty(CardId))
        {
            cardData = Singleton<CFPTCardManagerImpl>.Instance.GetCardData(CardId);

            if (cardData != null)
            {
                // The level shown is the player's own level of this card, as reported by the
                // player manager.
                cardLevelData = cardData.GetLevel(Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerCardLevel(CardId));
            }else{
                // When the id is not found, an error naming the id is logged and any previously
                // loaded data is kept.
                Debug.LogError("Es probable que :" + CardId + " este mal escrito");
            }
        }
    }

    protected virtual bool AddPlusIndicator()
    {
        bool result = false;

        if (cardData != null)
        {
            // Only Defense cards get a leading "+" on their amount.
            result = cardData.Type == CFPTCardType.Defense;
        }

        return result;
    }

    public virtual float GetCardManaCost()
    {
        // Returns 0 when no level data has been loaded.
        return cardLevelData != null ? cardLevelData.Cost : 0f;
    }
}
