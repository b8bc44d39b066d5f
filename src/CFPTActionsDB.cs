using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base de datos general de CFPTActions. Manejaremos esta información en forma visual en el editor
/// </summary>
[CreateAssetMenu(fileName = "CFPTActionsDB", menuName = "CFPTAssets/ActionsDB", order = 1)]
public class CFPTActionsDB : ScriptableObject
{
    /// <summary>
    /// Lista de acciones que pueden ejecutar las cartas
    /// </summary>
    public List<CFPTActionData> Actions;

    /// <summary>
    /// Constructor por defecto de la clase CFPTActionsDB
    /// </summary>
    public CFPTActionsDB()
    {

    }

    /// <summary>
    /// Obtiene la información de una acción dado su Id
    /// </summary>
    /// <param name="actionId">Id de la acción a buscar</param>
    public CFPTActionData GetActionData(string actionId)
    {
        // A linear scan that returns the first match by Id, so with duplicate Ids only the
        // earliest entry is ever found.
        CFPTActionData result = null;

        // A null or empty id, or a null or empty list, returns null without scanning.
        if (!string.IsNullOrEmpty(actionId) && Actions != null && Actions.Count > 0)
        {
            foreach (CFPTActionData action in Actions)
            {
                // Entries that are null or have no Id are skipped, so a blank entry in the editor
                // never matches.
                if (action != null && !string.IsNullOrEmpty(action.Id) && action.Id.Equals(actionId))
                {
                    result = action;
                    break;
                }
            }
        }

        return result;
    }
}
