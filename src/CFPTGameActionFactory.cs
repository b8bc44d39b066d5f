/*
 * Turns an action id into a game action. The id's CFPTActionData names a Resources path, the
 * prefab loaded from that path is stamped with the id and the data, and CreateGameAction then
 * clones it.
 */
using UnityEngine;

public class CFPTGameActionFactory : MonoBehaviour
{
    #region ActionCreation

    public static CFPTGameAction CreateGameAction(string actionId)
    {
        CFPTGameAction result = null;

        CFPTGameAction gameAction = GetGameActionPrefab(actionId);

        if (gameAction != null)
        {
            result = Instantiate(gameAction);
        }

        return result;
    }

    public static CFPTGameAction GetGameActionPrefab(string actionId)
    {
        CFPTGameAction result = null;

        // An unknown id, or action data with an empty resource path, gives null.
        CFPTActionData actionData = Singleton<CFPTDataManagerImpl>.Instance.ActionsDB.GetActionData(actionId);

        if (actionData != null && !string.IsNullOrEmpty(actionData.GameActionResourcePath))
        {
            // If the resource is missing, the load returns null and no action is made.
            result = Resources.Load<CFPTGameAction>(actionData.GameActionResourcePath);
            if (result != null)
            {
                result.ActionId = actionId;
                result.ActionData = actionData;
            }
        }

        return result;
    }

    #endregion
}
