/*
 * Displays one store entry and reports taps on it. On init it fetches the entry's data from the
 * store manager by ItemId and fills the name, price, image, currency icon and amount. A purchase
 * tap raises a static event carrying only the id, which a listener such as the store pop-up turns
 * into a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIStoreItemController : UIController 
{
    #region Variables

    /// <summary>
    /// Static, so one subscriber list is shared by every store item.
    /// </summary>
    public static System.Action<string> OnTryToPurchaseItem;

    protected CFPTStoreItemData ItemData;

    public string ItemId;

    public Text  ItemNameText;
    public Text  ItemPriceText; 

    public Image ItemImage;
    public Image SoftCoinImage;
    public Image HardCoinImage;

    public Text  ItemAmountText;
    #endregion

    #region Methods

    protected override void InitControllers()
    {
        base.InitControllers();

        // With an empty id nothing is fetched, so ItemData keeps its earlier value.
        if (!string.IsNullOrEmpty(this.ItemId))
        {
            this.ItemData = Singleton<CFPTStoreManagerImpl>.Instance.GetStoreItemData(this.ItemId);
        }

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        if (ItemData != null)
        {
            if (ItemNameText != null && !string.IsNullOrEmpty(ItemData.Name))
            {
                ItemNameText.text = ItemData.Name;
            }

            if (ItemPriceText != null)
            {
                ItemPriceText.text = ItemData.Cost.ToString();
            }

            // An empty path or a sprite that Resources cannot load keeps the image's current
            // sprite, just as an empty name keeps the current label.
            if (ItemImage != null && !string.IsNullOrEmpty(ItemData.ResourcePath))
            {
                Sprite itemSprite = Resources.Load<Sprite>(ItemData.ResourcePath);

                if (itemSprite != null)
                {
                    ItemImage.overrideSprite = itemSprite;
                }
            }

            // Exactly one currency icon is shown: the hard coin one when PurchasedByHardCoins is
            // true, otherwise the soft coin one.
            if (SoftCoinImage != null)
            {
                SoftCoinImage.gameObject.SetActive(!ItemData.PurchasedByHardCoins);
            }

            if (HardCoinImage != null)
            {
                HardCoinImage.gameObject.SetActive(ItemData.PurchasedByHardCoins);
            }

            if (ItemAmountText != null)
            {
                // An amount of 5 shows as "x5".
                ItemAmountText.text = "x" + ItemData.Amount.ToString();
            }
        }
    }

    public void PurchaseItem()
    {
        if (OnTryToPurchaseItem != null)
        {
            OnTryToPurchaseItem.Invoke(this.ItemId);
        }
    }
    #endregion
}
