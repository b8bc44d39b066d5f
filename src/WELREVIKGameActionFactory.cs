using UnityEngine;

/// <summary>
/// Builds action instances from prefabs whose paths are kept in the actions database.
/// </summary>
public class WELREVIKGameActionFactory : MonoBehaviour
{
    #region ActionCreation

    public static WELREVIKGameAction CreateGameAction(string actionId)
    {
        WELREVIKGameAction result = null;

        WELREVIKGameAction gameAction = GetGameActionPrefab(actionId);

        if (gameAction != null)
        {
            // The clone keeps ActionId and ActionData, because they were set on the prefab before
            // it was instantiated.
            result = Instantiate(gameAction);
        }

        return result;
    }

    public static WELREVIKGameAction GetGameActionPrefab(string actionId)
    {
        WELREVIKGameAction result = null;

        WELREVIKActionData actionData = Singleton<WELREVIKDataManagerImpl>.Instance.ActionsDB.GetActionData(actionId);

        if (actionData != null && !string.IsNullOrEmpty(actionData.GameActionResourcePath))
        {
            // If the resource is missing, the load returns null and the assignment that follows
            // throws.
            result = Resources.Load<WELREVIKGameAction>(actionData.GameActionResourcePath);
            result.ActionId = actionId;
            result.ActionData = actionData;
        }

        return result;
    }

    #endregion
}
