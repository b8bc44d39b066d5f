/*
 * Builds a popup list with one CFPTUIArenaController per arena id returned by the arena manager.
 * Every show runs a full Init. LoadControllers fetches the ids, can clear the container, and
 * reuses controllers from the inspector or children before creating any from the prefab.
 * InitControllers then pairs controllers with ids by index and initialises each, and Refresh
 * passes down to every non-null controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CFPTUIArenaListPopUpController : UIPopUpController
{
    /// <summary>
    /// Container where spawn prefabs.
    /// </summary>
    public GameObject ArenasContainer;

    /// <summary>
    /// Prefab to spawn.
    /// </summary>
    public CFPTUIArenaController ArenaPrefab;

    /// <summary>
    /// Option elements controllers.
    /// </summary>
    public List<CFPTUIArenaController> ArenaControllers;

    /// <summary>
    /// Clean container when controllers are loading?
    /// </summary>
    public bool CleanContainerOnLoad;

    /// <summary>
    /// Avaliable arenas.
    /// </summary>
    protected List<string> Arenas;

    /// <summary>
    /// On show actions.
    /// </summary>
    protected override void ShowActions()
    {
        base.ShowActions();

        // Forcing Init on every show reloads the arena ids and rebuilds the controller list each
        // time the popup opens.
        Init(true);
    }

    /// <summary>
    /// Load controllers data.
    /// </summary>
    protected virtual void LoadData()
    {
        Arenas = Singleton<CFPTArenaManagerImpl>.Instance.GetAllArenasIds(true);
    }

    /// <summary>
    /// Loads UI controllers.
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();

        // Ids are loaded first because both prefab creation and the index pairing in
        // InitControllers depend on them.
        LoadData();
        if(CleanContainerOnLoad)
        {
            // Cleaning also empties ArenaControllers, so the inspector list is dropped and
            // controllers are searched for or created again.
            CleanContainer();
        }

        // An inspector-assigned list wins, and child controllers are collected only when that list
        // is missing or empty.
        if (ArenaControllers == null || ArenaControllers.Count == 0)
        {
            //Find childs in GO
            CFPTUIArenaController[] arenaControllers = GetComponentsInChildren<CFPTUIArenaController>();

            if (arenaControllers != null && arenaControllers.Length > 0)
            {
                ArenaControllers = new List<CFPTUIArenaController>();
                ArenaControllers.AddRange(arenaControllers);
            }
        }

        //If controllers not loaded.
        if (Arenas != null && Arenas.Count > 0)
        {
            // Prefabs are created only when no controllers were found, one per arena id, and each
            // is parented to ArenasContainer in arena order.
            if (ArenaControllers == null || ArenaControllers.Count == 0)
            {
                //Instance prefabs.
                if (ArenaPrefab != null)
                {
                    ArenaControllers = new List<CFPTUIArenaController>();

                    foreach (string arenaId in Arenas)
                    {
                        CFPTUIArenaController tmpController = Instantiate(ArenaPrefab);

                        if (tmpController != null)
                        {
                            //Put them into container.
                            tmpController.transform.SetParent(ArenasContainer.transform);

                            //Add to list.
                            ArenaControllers.Add(tmpController);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Inits UI text controllers.
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();

        if (ArenaControllers != null && ArenaControllers.Count > 0)
        {
            for (int i = 0, c = ArenaControllers.Count; i < c; i++)
            {
                // Controller i shows arena i. When there are more controllers than ids, the extra
                // ones receive a null id.
                string arenaId = Arenas.Count > i ? Arenas[i] : null;
                CFPTUIArenaController listOptionController = ArenaControllers[i];
                if (listOptionController != null)
                {
                    listOptionController.ChangeArena(arenaId);
                    listOptionController.Init(true);
                }
            }
        }

        Refresh();
    }

    /// <summary>
    /// Refresh UI controllers.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        if (ArenaControllers != null && ArenaControllers.Count > 0)
        {
            foreach (CFPTUIArenaController controller in ArenaControllers)
            {
                if (controller != null)
                {
                    controller.Refresh();
                }
            }
        }
    }

    /// <summary>
    /// Cleans container.
    /// </summary>
    protected void CleanContainer()
    {
        if (ArenasContainer != null)
        {
            int childCount = ArenasContainer.transform.childCount;
            for(int i = 0; i < childCount; i++)
            {
                // DestroyImmediate removes the child at once, so index 0 is always the next
                // remaining child; the loop runs the number of times counted before it started.
                DestroyImmediate(ArenasContainer.transform.GetChild(0).gameObject);
            }

            if(ArenaControllers != null && ArenaControllers.Count > 0)
            {
                ArenaControllers.Clear();
            }
        }
    }
}
