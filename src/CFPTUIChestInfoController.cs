/*
 * Shows the details of one player chest (card count range, coin range, thumbnail and an open
 * button) and turns button presses into static events. LoadControllers looks up the chest
 * definition from playerChestData.ChestId, so playerChestData must be assigned before the
 * controller loads. InitControllers then hands that definition to the cards sub-panel and calls
 * Refresh. OpenNow either deducts hard coins and raises OnChestPurchased or raises
 * OnChestCantBePurchased, and OpenByTime starts the timed opening and raises OnChestStartToOpen.
 * The events are static, so a subscriber hears these events from every instance of this
 * controller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIChestInfoController : UIController
{
    protected CFPTChestData chestData;
    public CFPTPlayerChestData playerChestData;

    // UI
    public Image ChestImage;
    public Text CardAmountText;
    public Text CoinsAmountText;
    public CFPTUIChestCardsInfoController ChestCardsInfoController;
    public CFPTUIStaticCounterController OpenNowButton;
    public CFPTUIStaticCounterController OpenByTimeButton;

    public static event Action<CFPTChestData> OnChestCantBePurchased;
    public static event Action<CFPTPlayerChestData, CFPTChestData> OnChestPurchased;
    public static event Action OnChestStartToOpen;

    #region Initialization

    protected override void LoadControllers()
    {
        // If playerChestData is not set, chestData keeps its previous value, which starts as null;
        // Refresh and OpenByTime then change nothing.
        if (this.playerChestData != null)
            chestData = Singleton<CFPTChestManagerImpl>.Instance.GetChestData(playerChestData.ChestId);
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        // The cards sub-panel is only set up when a chest definition was found for the chest id.
        if ((ChestCardsInfoController != null) && (this.chestData != null))
        {
            ChestCardsInfoController.ChestData = this.chestData;
            ChestCardsInfoController.Init();
        }

        Refresh();
    }
    #endregion

    #region UI Actions

    public override void Refresh()
    {
        base.Refresh();

        // Both values must be present, or every label, image and button keeps what it showed
        // before.
        if ((this.chestData != null) && (this.playerChestData != null))
        {
            if (CardAmountText != null)
                CardAmountText.text = this.chestData.CardsNumRange.GetRange().ToString();

            if (CoinsAmountText != null)
                CoinsAmountText.text = this.chestData.SoftCoinsRange.Min.ToString() + " - " + this.chestData.SoftCoinsRange.Max.ToString();

            if (ChestImage != null)
                if (!string.IsNullOrEmpty(this.chestData.ThumbnailPath))
                {
                    // The sprite is loaded by its path inside a Resources folder. If no sprite
                    // exists at that path, the previous override sprite stays.
                    Sprite ResourceImage = Resources.Load<Sprite>(this.chestData.ThumbnailPath);

                    if (ResourceImage != null)
                        ChestImage.overrideSprite = ResourceImage;
                }

            if (OpenByTimeButton != null)
            {
                // The two buttons exclude each other. While the chest manager allows starting to
                // open a chest, only this timed button is active; otherwise only the pay-now
                // button below is active.
                OpenByTimeButton.gameObject.SetActive(Singleton<CFPTChestManagerImpl>.Instance.CanStartToOpenChest());

                OpenByTimeButton.SetType(CFPTUICounterType.Text);
                OpenByTimeButton.SetValue(this.chestData.TimeString);
                OpenByTimeButton.Refresh();
            }

            if (OpenNowButton != null)
            {
                OpenNowButton.gameObject.SetActive(!Singleton<CFPTChestManagerImpl>.Instance.CanStartToOpenChest());

                OpenNowButton.SetType(CFPTUICounterType.HardCoin);
                OpenNowButton.SetValue(Singleton<CFPTChestManagerImpl>.Instance.GetChestPrice(this.chestData, this.playerChestData).ToString());
                OpenNowButton.Refresh();
            }
        }
    }
    #endregion

    #region Button Actions

    public void OpenNow()
    {
        // The price checked and deducted is the GetChestPrice value shown on the button.
        int price = Singleton<CFPTChestManagerImpl>.Instance.GetChestPrice(this.chestData, this.playerChestData);
        // All three conditions must hold. For example, a price of 30 against 25 hard coins fails
        // and raises OnChestCantBePurchased with the current chestData.
        if ((chestData != null) && price <= Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.HardCoins && (this.playerChestData != null))
        {
            // Coins are deducted before the event is raised, so handlers already see the reduced
            // balance.
            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Economy.HardCoins -= price;

            if (OnChestPurchased != null)
                OnChestPurchased(this.playerChestData, this.chestData);
        }
        else
            if (OnChestCantBePurchased != null)
                OnChestCantBePurchased(this.chestData);
    }

    public void OpenByTime()
    {
        // If the manager refuses to start opening, no event is raised and the view stays as it is.
        if ((this.chestData != null) && (this.playerChestData != null))
            if (Singleton<CFPTChestManagerImpl>.Instance.CanStartToOpenChest())
            {
                Singleton<CFPTChestManagerImpl>.Instance.StartToOpenChest(this.playerChestData);
                if (OnChestStartToOpen != null)
                    OnChestStartToOpen();
            }
    }
    #endregion
}
