/*
 * Keeps the arenas from the data manager in a dictionary keyed by arena id, filled by Init, and
 * answers which arenas exist and which one the player may enter. Listing and access checks also
 * ask the tutorial manager and the player manager, so those singletons must be usable when they
 * are called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CFPTArenaManagerImpl : MonoBehaviour
{
    public bool IsInitialized { get; protected set; }
    public Dictionary<string, CFPTArenaData> Arenas { get; protected set; }

    public virtual void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            InitActions();
            IsInitialized = true;
        }
    }

    public virtual void InitActions()
    {
        LoadArenasData();
    }

    protected virtual void LoadArenasData()
    {
        // Arenas is only filled while it is null, so Init(true) runs this again but keeps the
        // dictionary already built instead of reloading it.
        if (Arenas == null)
        {
            List<CFPTArenaData> arenasTemp = Singleton<CFPTDataManagerImpl>.Instance.GetArenas();

            if (arenasTemp != null && arenasTemp.Count > 0)
            {
                Arenas = new Dictionary<string, CFPTArenaData>();

                foreach (CFPTArenaData arenaData in arenasTemp)
                {
                    // Null entries are skipped. A repeated Id makes Add throw, which leaves Arenas
                    // holding only the entries before it and IsInitialized unset.
                    if (arenaData != null)
                    {
                        Arenas.Add(arenaData.Id, arenaData);
                    }
                }
            }
        }

        // An empty or missing list still yields an empty dictionary, so Arenas is not null after
        // Init.
        if (Arenas == null)
        {
            Arenas = new Dictionary<string, CFPTArenaData>();
        }
    }

    public CFPTArenaData GetArenaData(string arenaId)
    {
        CFPTArenaData result = null;

        if (!string.IsNullOrEmpty(arenaId) && Arenas != null && Arenas.ContainsKey(arenaId))
        {
            result = Arenas[arenaId];
        }

        return result;
    }

    public List<string> GetAllArenasIds(bool includeBeginner = false)
    {
        List<string> result = null;

        if (Arenas != null && Arenas.Count > 0)
        {
            result = new List<string>();
            result.AddRange(Arenas.Keys);

            // The "beginer" arena is listed until every tutorial is done, and after that only when
            // includeBeginner is true. An empty Arenas gives null rather than an empty list.
            if (Singleton<CFPTTutorialManagerImpl>.Instance.AllTutorialsCompleted() && result.Contains("beginer") && !includeBeginner)
            {
                result.Remove("beginer");
            }
        }

        return result;
    }
    
    public List<string> GetOrderedArenasIds(bool includeBeginner = false)
    {
        // Returns the list from GetAllArenasIds as it is, null included, in the dictionary's key
        // order.
        List<string> ids = GetAllArenasIds(includeBeginner);
        return ids;
    }

    public bool ArenaCanBePlayed(string arenaId)
    {
		// The "beginer" id is playable with no further check, even when it is not in Arenas.
		if (arenaId.Equals("beginer"))
		{
			return true;
		}
		
        CFPTArenaData arenaData = GetArenaData(arenaId);

        if (arenaData != null)
        {
            // Any other arena needs an access requirement whose MinPoints is at most the player's
            // points, a scenario id and all tutorials done. For example, MinPoints 300 with 250
            // points gives false.
            return (arenaData != null
                && arenaData.AccesRequirementData != null
                && arenaData.AccesRequirementData.MinPoints <= Singleton<CFPTPlayerManagerImpl>.Instance.Player.Points
                && !string.IsNullOrEmpty(arenaData.ScenarioId)
                && Singleton<CFPTTutorialManagerImpl>.Instance.AllTutorialsCompleted());
        }

        return false;
    }
}
