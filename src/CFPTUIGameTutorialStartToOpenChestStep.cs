/*
 * Tutorial step that starts a chest's unlock. Show grants a chest when the player owns none, using
 * FixedChestId if set and otherwise the default id in the code. It then remembers the first owned
 * chest; with none, the step succeeds immediately. Tap succeeds the step and asks the chest
 * manager to start opening that chest.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFPTUIGameTutorialStartToOpenChestStep : CFPTGameTutorialStep
{
    public string FixedChestId;

    protected CFPTPlayerChestData playerChestData;

    protected override void Show()
    {
        base.Show();

        List<CFPTPlayerChestData> chests = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerChests();
        if (chests == null || chests.Count == 0)
        {
            GiveChest();
        }

        // Read again because GiveChest may have added a chest.
        chests = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerChests();
        if (chests != null && chests.Count > 0)
        {
            playerChestData = chests[0];
            if (playerChestData == null)
            {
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
        if (playerChestData != null)
        {
            Success();
            Singleton<CFPTChestManagerImpl>.Instance.StartToOpenChest(playerChestData);
        }
    }

    protected void GiveChest()
    {
        // A null or empty FixedChestId falls back to the literal id.
        CFPTChestData chestData = Singleton<CFPTChestManagerImpl>.Instance.GetChestData(!string.IsNullOrEmpty(FixedChestId) ? FixedChestId : "Tutorial02Chest");
        if (chestData != null)
        {
            CFPTPlayerChestData playerChestData = new CFPTPlayerChestData();
            playerChestData.ChestId = chestData.Id;
            playerChestData.ChestCategory = chestData.Category;
            // The chest is marked waiting and gets no opening time; Tap then passes it to
            // StartToOpenChest.
            playerChestData.IsWaiting = true;
            playerChestData.RewardId = chestData.Category.ToString() + "_" + System.DateTime.Now.ToLocalTime().ToString();
            playerChestData.slotId = 0;

            Singleton<CFPTPlayerManagerImpl>.Instance.Player.Inventory.OwnedChests.Add(playerChestData);
            // Saved at once so the granted chest persists.
            Singleton<CFPTPlayerManagerImpl>.Instance.SavePlayerData();
        }
    }
}
