/*
 * Fills each chest slot view with the player's chest for that slot. If no slots are assigned in
 * the inspector, LoadControllers collects the active CFPTUIChestController objects found in the
 * scene. InitControllers and Refresh both ask the player manager again by slot number, so a
 * refresh shows chests that changed after initialisation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTUIChestSlotsController : UIController
{
    public List<CFPTUIChestController> ChestSlots;

    #region Base overrides

    protected override void LoadControllers()
    {
        base.LoadControllers();

        if ((ChestSlots == null) || (ChestSlots.Count == 0))
        {
            // Unity's FindObjectsOfType returns only active objects, so inactive slot views are
            // not collected here.
            CFPTUIChestController[] FoundChestSlots = GameObject.FindObjectsOfType<CFPTUIChestController>();
            if ((FoundChestSlots != null) && (FoundChestSlots.Length > 0))
            {
                ChestSlots = new List<CFPTUIChestController>();
                ChestSlots.AddRange(FoundChestSlots);
            }
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        if ((ChestSlots != null) && (ChestSlots.Count > 0))
            foreach (CFPTUIChestController controller in ChestSlots)
                if (controller != null)
                {
                    // Each view gets whatever the player manager returns for its ChestSlot number,
                    // passed on unchanged before it is initialised.
                    controller.SetPlayerChest(GetPlayerChestBySlot(controller.ChestSlot));
                    controller.Init();
                }
    }

    public override void Refresh()
    {
        base.Refresh();

        if ((ChestSlots != null) && (ChestSlots.Count > 0))
            foreach (CFPTUIChestController controller in ChestSlots)
                if (controller != null)
                {
                    controller.SetPlayerChest(GetPlayerChestBySlot(controller.ChestSlot));
                    controller.Refresh();
                }
    }
    #endregion

    #region Protected  Methods

    /// <summary>
    /// Thin wrapper over the player manager's lookup by slot number.
    /// </summary>
    protected CFPTPlayerChestData GetPlayerChestBySlot(int slotNumber)
    {
        return Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerChestBySlot(slotNumber);
    }
    #endregion
}
