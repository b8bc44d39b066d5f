/*
 * Shows the player's experience for one card id as a fill bar, an x/y counter and an upgrade
 * indicator. LoadData looks up the owned card and its level data, and Refresh draws from them.
 * SetNewCardId reloads the data but leaves drawing to a later Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUICardExperienceController : UIController
{
    protected const string COUNTER_FORMAT = "{0}/{1}";

    public string CardId;
    public Image BarImage;
    public Image UpgradeIndicator;
    public Text CounterText;

    public bool HideIfNotOwned = true;

    public Color NormalColor = Color.yellow;
    public Color UpgradableColor = Color.green;

    protected CFPTCardLevelData cardLevelData;
    protected CFPTPlayerCardData playerCardData;

    protected override void LoadControllers()
    {
        // Data is loaded before the base step, so it is already set when the base load runs.
        LoadData();
        base.LoadControllers();
    }

    protected override void InitControllers()
    {
        base.InitControllers();
    }

    public override void Refresh()
    {
        base.Refresh();

        float exp = 0;
        float maxExp = 0;
        // An unowned card keeps exp and maxExp at 0 and is shown only when HideIfNotOwned is
        // false.
        bool activate = !HideIfNotOwned;

        if (playerCardData != null && cardLevelData != null)
        {
            exp = playerCardData.Experience;
            maxExp = cardLevelData.ExperienceToNextLevel;
            activate = true;
        }

        if (BarImage != null)
        {
            BarImage.gameObject.SetActive(activate);
            BarImage.fillAmount = maxExp > 0 ? exp / maxExp : 0;
            UpdateBarColor();
        }

        if (CounterText != null)
        {
            CounterText.gameObject.SetActive(activate);
            // For example, 30 experience out of 50 gives a fill of 0.6 and "30/50"; a maxExp of 0
            // gives an empty bar and "MAX".
            CounterText.text = maxExp > 0 ? string.Format(COUNTER_FORMAT, exp, maxExp) : "MAX";
        }

        if (UpgradeIndicator != null)
        {
            UpgradeIndicator.gameObject.SetActive(activate && Singleton<CFPTCardManagerImpl>.Instance.IsCardUpgradable(CardId));
        }
    }

    protected void LoadData()
    {
        playerCardData = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerCard(CardId);

        if (playerCardData != null)
        {
            cardLevelData = Singleton<CFPTCardManagerImpl>.Instance.GetCardLevelData(playerCardData.Id, playerCardData.Level);
        }
        else
        {
            cardLevelData = null;
        }
    }

    protected void UpdateBarColor()
    {
        if (BarImage != null)
        {
            Color color = NormalColor;

            // A full bar switches both the bar and the indicator to the upgradable color.
            if (BarImage.fillAmount >= 1)
            {
                color = UpgradableColor;
            }

            BarImage.color = color;

            if (UpgradeIndicator != null)
            {
                UpgradeIndicator.color = color;
            }
        }
    }

    public void SetNewCardId(string cardId)
    {
        CardId = cardId;
        LoadData();

    }

}
