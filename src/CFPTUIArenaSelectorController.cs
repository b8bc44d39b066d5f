using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single-card arena browser that cycles through the ordered arena ids with Next and Previous.
/// </summary>
public class CFPTUIArenaSelectorController : UIController
{
    /// <summary>
    /// Arena controller.
    /// </summary>
    public CFPTUIArenaController ArenaController;

    /// <summary>
    /// Available arenas.
    /// </summary>
    protected List<string> Arenas;

    /// <summary>
    /// Index of actual arena.
    /// </summary>
    protected int currentArenaIndex;

    /// <summary>
    /// Loads UI controllers.
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();
        Arenas = GetArenas();

        // The last played arena is tried first, then the player's own arena, then index 0.
        string currentArenaId = Singleton<CFPTPlayerManagerImpl>.Instance.GetLastPlayerArenaId();
        if(string.IsNullOrEmpty(currentArenaId))
        {
            currentArenaId = Singleton<CFPTPlayerManagerImpl>.Instance.GetPlayerArenaId();
        }            

        // Contains guards IndexOf, which would return -1 for an unknown id.
        currentArenaIndex = !string.IsNullOrEmpty(currentArenaId) && Arenas.Contains(currentArenaId) ? Arenas.IndexOf(currentArenaId) : 0;

        // Only the first child controller found is used.
        if (ArenaController == null)
        {
            //Find childs in GO
            CFPTUIArenaController[] arenaControllers = GetComponentsInChildren<CFPTUIArenaController>();

            if (arenaControllers != null && arenaControllers.Length > 0)
            {
                ArenaController = arenaControllers[0];
            }
        }
    }

    /// <summary>
    /// Inits UI text controllers.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();

        if (ArenaController != null)
        {
            //New data.
            ArenaController.ChangeArena(GetCurrentArenaData());

            //Init
            ArenaController.Init(true);
        }
    }
    public override void Refresh()
    {
        base.Refresh();
        CFPTArenaData newArenaData = GetCurrentArenaData();

        if (newArenaData != null)
        {
            if (ArenaController != null)
            {
                ArenaController.ChangeArena(newArenaData);
                ArenaController.Refresh();
            }
        }
    }

    /// <summary>
    /// Change actual arena for the next one.
    /// </summary>
    public void NextArena()
    {
        if (Arenas != null && Arenas.Count > 0)
        {
            currentArenaIndex++;

            // Wraps around, e.g. with 3 arenas index 2 goes to 0; Previous wraps 0 to 2.
            if (Arenas.Count <= currentArenaIndex)
            {
                currentArenaIndex = 0;
            }

            Refresh();
        }
    }

    /// <summary>
    /// Change actual arena for the previous one.
    /// </summary>
    public void PreviousArena()
    {
        if (Arenas != null && Arenas.Count > 0)
        {
            currentArenaIndex--;

            if (currentArenaIndex < 0)
            {
                currentArenaIndex = Arenas.Count - 1;
            }

            Refresh();
        }
    }

    //Protected methods

    /// <summary>
    /// Gets avaliable arenas.
    /// </summary>
    /// <returns>Available arenas.</returns>
    protected List<string> GetArenas()
    {
        return Singleton<CFPTArenaManagerImpl>.Instance.GetOrderedArenasIds(false);
    }

    /// <summary>
    /// Gets current arena data.
    /// </summary>
    /// <returns>Data of current arena.</returns>
    protected CFPTArenaData GetCurrentArenaData()
    {
        string currentId = GetCurrentArenaId();
        return Singleton<CFPTArenaManagerImpl>.Instance.GetArenaData(currentId);
    }

    /// <summary>
    /// Gets current arena.
    /// </summary>
    /// <returns>Id of current arena.</returns>
    protected string GetCurrentArenaId()
    {
        string currentArenaId = null;
        // Returns null for an out-of-range index or a missing list, so callers must allow null
        // data.
        if (Arenas != null && currentArenaIndex >= 0 && Arenas.Count > currentArenaIndex)
        {
            currentArenaId = Arenas[currentArenaIndex];
        }
        return currentArenaId;
    }
}
