/*
 * Tutorial step that has the player open a chest. On Show it makes sure the player owns a chest,
 * granting the tutorial chest named in the code when the inventory is empty. It then takes the
 * first owned chest and looks up its chest data; with no chest to use, the step succeeds at once.
 * Tap succeeds the step and opens that chest through the chest manager. A chest-purchase event
 * sets a flag that Show checks before granting.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFPTUIGameTutorialOpenChestStep : CFPTGameTutorialStep
{
    public string FixedChestId;

    protected CFPTPlayerChestData playerChestData;

    protected CFPTChestData chestData;

    protected bool chestAlreadyOpened;

    protected override void BindEvents()
    {
        CFPTUIChestInfoController.OnChestPurchased += CFPTUIChestInfoController_OnChestPurchased;
    }

    protected override void UnBindEvents()
    {
        CFPTUIChestInfoController.OnChestPurchased -= CFPTUIChestInfoController_OnChestPurchased;
    }

    protected override void Show()
    {
        base.Show();

        List<CFPTPlayerChestData> chests = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerChests();
        if (chests == null || chests.Count == 0 && !chestAlreadyOpened)
        {
            GiveChest();
        }

        // The list is read again because GiveChest may have added a chest to the inventory.
        chests = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerChests();
        if (chests != null && chests.Count > 0)
        {
            // The first owned chest is used, whichever chest was just granted.
            playerChestData = chests[0];
            if (playerChestData != null)
            {
                chestData = Singleton<CFPTChestManagerImpl>.Instance.GetChestData(playerChestData.ChestId);
            }
            else
            {
                // With nothing to open, the step succeeds immediately instead of waiting for a
                // tap.
                Success();
            }
        }
        else
        {
            Success();
        }
    }

    public void Tap()
    {
        if (chestData != null && playerChestData != null)
        {
            // Success is signalled before the chest is opened.
            Success();
            Singleton<CFPTChestManagerImpl>.Instance.OpenPlayerChest(playerChestData, chestData);
        }
    }

    protected void GiveChest()
    {
        CFPTChestData chestData = Singleton<CFPTChestManagerImpl>.Instance.GetChestData("Tutorial01Chest");
        if (chestData != null)
        {
            CFPTPlayerChestData playerChestData = new CFPTPlayerChestData();
            playerChestData.ChestId = chestData.Id;
            playerChestData.ChestCategory = chestData.Category;
            playerChestData.IsWaiting = false;
            // The granted chest is marked not waiting and stamped with the current date as its
            // opening time.
            playerChestData.OpeningTime = System.DateTime.Now.ToLongDateString();
            // RewardId is the chest category name, an underscore and the current local time as
            // text.
            playerChestData.RewardId = chestData.Category.ToString() + "_" + System.DateTime.Now.ToLocalTime().ToString();
            playerChestData.slotId = 0;

            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.OwnedChests.Add(playerChestData);
            // Saved straight away so the granted chest persists.
            Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();
        }
    }

    protected void CFPTUIChestInfoController_OnChestPurchased(CFPTPlayerChestData playerChestData, CFPTChestData chestData)
    {
        // Only records the purchase; Show reads this flag.
        chestAlreadyOpened = true;
    }
}
