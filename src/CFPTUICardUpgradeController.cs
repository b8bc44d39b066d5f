/*
 * Shows the upgrade button and price for one card and buys the upgrade. The price is fetched from
 * the store manager when controllers load or when the card id changes. Refresh shows the button
 * and the counter only while the card manager reports the card as upgradable.
 */
using UnityEngine.UI;

public class CFPTUICardUpgradeController : UIController
{
    public string CardId;
    public Button UpgradeButton;
    public CFPTUIStaticCounterController UpgradePriceCounter;

    protected CFPTCardUpgradePriceData PriceData;

    protected override void LoadControllers()
    {
        base.LoadControllers();
        LoadData();
    }

    protected override void InitControllers()
    {
        base.InitControllers();
        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        bool cardUpgradable = Singleton<CFPTCardManagerImpl>.Instance.IsCardUpgradable(CardId);
        
        if(UpgradeButton != null)
        {
            UpgradeButton.gameObject.SetActive(cardUpgradable);
        }

        if(UpgradePriceCounter != null)
        {
            UpgradePriceCounter.gameObject.SetActive(cardUpgradable);

            if(PriceData != null)
            {
                // A price with any hard coins is shown in hard coins, otherwise in soft coins. For
                // example, 0 hard and 500 soft shows 500 with the soft coin icon.
                UpgradePriceCounter.SetType((PriceData.HardCoins > 0) ? CFPTUICounterType.HardCoin : CFPTUICounterType.SoftCoin);
                UpgradePriceCounter.SetValue(((PriceData.HardCoins > 0) ? PriceData.HardCoins : PriceData.SoftCoins).ToString());
            }

            UpgradePriceCounter.Refresh();
        }
    }

    public void SetNewCardId(string newCardId)
    {
        // Only the price is reloaded; the button and counter keep their old state until Refresh is
        // called.
        CardId = newCardId;

        LoadData();
    }

    public void UpgradeCard()
    {
        if(!string.IsNullOrEmpty(CardId))
        {
            // Without a card id or a loaded price nothing happens; the purchase itself is left to
            // the store manager.
            if(PriceData != null)
            {
                Singleton<CFPTStoreManagerImpl>.Instance.BuyCardUpgrade(CardId, PriceData);
            }
        }
    }

    protected void LoadData()
    {
        PriceData = Singleton<CFPTStoreManagerImpl>.Instance.GetCurrentCardLevelUpgradePriceData(CardId);
    }
}
