/*
 * Shows one reward item from an opened chest as a card, soft coins or hard coins, according to
 * Type, together with an amount or a coin counter. The setters only store counts, so Refresh must
 * run afterwards to show them. Refresh first hides all three item containers, then shows the one
 * that matches Type and turns the card detail widgets on or off to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIOpenChestCardController : CFPTUICardInfoController
{
    public CFPTChestItemType Type;
    public GameObject CardContainer;
    public GameObject SoftCoinContainer;
    public GameObject HardCoinContainer;
    public GameObject InfoContainer;
    public Text AmountText;
    public CFPTUIStaticCounterController Coins;
    public GameObject AmountContent;
    public GameObject CoinsContent;

    /// <summary>
    /// Shown as "x" followed by the value in the amount text.
    /// </summary>
    public int ReceivedCount;
    public int ReceivedCoins;

    /// <summary>
    /// Refresh this instance.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        // If any of the three containers is unassigned, nothing beyond the base refresh is
        // updated.
        if (CardContainer != null && SoftCoinContainer != null && HardCoinContainer != null)
        {
            CardContainer.gameObject.SetActive(false);
            SoftCoinContainer.gameObject.SetActive(false);
            HardCoinContainer.gameObject.SetActive(false);

            if (AmountText != null)
            {
                AmountText.text = "x" + ReceivedCount.ToString();
            }

            if (Coins != null)
            {
                // The counter type is set to SoftCoin here, whatever the Type.
                Coins.SetValue("x" + ReceivedCoins.ToString());
                Coins.SetType(CFPTUICounterType.SoftCoin);
                Coins.Refresh();
            }

            if (AmountContent != null && CoinsContent != null)
            {
                // A positive ReceivedCoins shows the coin counter, otherwise the amount text.
                // ReceivedCount 3 with ReceivedCoins 0 shows "x3"; ReceivedCoins 50 shows the
                // counter "x50".
                AmountContent.gameObject.SetActive(ReceivedCoins <= 0);
                CoinsContent.gameObject.SetActive(ReceivedCoins > 0);
            }

            switch (Type)
            {
                // Card items keep CardName as the base Refresh left it and show the experience,
                // rarity, level and info widgets.
                case CFPTChestItemType.Card:
                    CardContainer.gameObject.SetActive(true);

                    if (CardExperienceController != null)
                    {
                        CardExperienceController.gameObject.SetActive(true);
                    }

                    if (CardRarity != null)
                    {
                        CardRarity.gameObject.SetActive(true);
                    }

                    if (CardLevel != null)
                    {
                        CardLevel.gameObject.SetActive(true);
                    }

                    if (InfoContainer != null)
                    {
                        InfoContainer.gameObject.SetActive(true);
                    }

                    break;

                // Coin items hide the card-only widgets and replace the name with a fixed label.
                case CFPTChestItemType.SoftCoin:
                    SoftCoinContainer.gameObject.SetActive(true);

                    if (CardExperienceController != null)
                    {
                        CardExperienceController.gameObject.SetActive(false);
                    }
                    
                    if (CardRarity != null)
                    {
                        CardRarity.gameObject.SetActive(false);
                    }

                    if (CardLevel != null)
                    {
                        CardLevel.gameObject.SetActive(false);
                    }

                    if (CardName != null)
                    {
                        CardName.text = "Soft Coins";
                    }

                    if (InfoContainer != null)
                    {
                        InfoContainer.gameObject.SetActive(false);
                    }

                    break;

                case CFPTChestItemType.HardCoin:
                    HardCoinContainer.gameObject.SetActive(true);

                    if (CardExperienceController != null)
                    {
                        CardExperienceController.gameObject.SetActive(false);
                    }

                    if (CardRarity != null)
                    {
                        CardRarity.gameObject.SetActive(false);
                    }

                    if (CardLevel != null)
                    {
                        CardLevel.gameObject.SetActive(false);
                    }

                    if (CardName != null)
                    {
                        CardName.text = "Hard Coins";
                    }

                    if (InfoContainer != null)
                    {
                        InfoContainer.gameObject.SetActive(false);
                    }

                    break;
            }
        }
    }

    public void SetReceivedCount(int newCount)
    {
        ReceivedCount = newCount;
    }

    public void SetReceivedCoins(int newCoins)
    {
        ReceivedCoins = newCoins;
    }
}
