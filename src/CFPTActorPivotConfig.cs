/*
 * Keeps an inspector-edited list of pivot entries, each pairing an id with a scene object. Lookups
 * by id or by object scan the list and return the first match. GetPivotGOById is built on
 * GetPivotDataById, so it yields null whenever the list is null or empty, or has no entry for the
 * id. Null entries in the list are skipped and never match.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTActorPivotConfig : MonoBehaviour
{
    #region PUBLIC_VARIABLES

    public List<CFPTActorPivotData> Pivots;

    #endregion

    #region PUBLIC_METHODS

    public GameObject GetPivotGOById(CFPTActorPivotId pivotId)
    {
        GameObject pivotGO = null;
        CFPTActorPivotData pivotData = GetPivotDataById(pivotId);
        if(pivotData != null)
        {
            pivotGO = pivotData.PivotGO;
        }
        return pivotGO;
    }

    /// <summary>
    /// When several entries share an id, the earliest one wins, because the loop breaks on the
    /// first hit.
    /// </summary>
    public CFPTActorPivotData GetPivotDataById(CFPTActorPivotId pivotId)
    {
        CFPTActorPivotData data = null;
        if(Pivots != null && Pivots.Count > 0)
        {
            foreach (CFPTActorPivotData pivotData in Pivots)
            {
                if(pivotData != null && pivotData.Id == pivotId)
                {
                    data = pivotData;
                    break;
                }
            }
        }
        return data;
    }

    public CFPTActorPivotData GetPivotDataByGO(GameObject pivotGO)
    {
        CFPTActorPivotData data = null;
        if(pivotGO != null && Pivots != null && Pivots.Count > 0)
        {
            foreach (CFPTActorPivotData pivotData in Pivots)
            {
                // Equals is called on pivotGO, which has already been checked for null, so entries
                // whose PivotGO is null are compared without throwing and never match.
                if (pivotData != null && pivotGO.Equals(pivotData.PivotGO))
                {
                    data = pivotData;
                    break;
                }
            }
        }
        return data;
    }

    /// <summary>
    /// CFPTActorPivotData does not override Equals, so Contains checks for this exact instance, not
    /// for an entry with the same id and object.
    /// </summary>
    public bool HasPivot(CFPTActorPivotData pivotData)
    {
        return pivotData != null && Pivots != null && Pivots.Count > 0 && Pivots.Contains(pivotData);
    }

    #endregion
}

[System.Serializable]
public class CFPTActorPivotData
{
    #region PUBLIC_VARIABLES

    public CFPTActorPivotId Id;
    public GameObject PivotGO;

    #endregion
}
