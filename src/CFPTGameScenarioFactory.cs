/*
 * Builds scenario objects from scenario data. The data's ResourcePath names a Resources prefab,
 * which is stamped with the id and data and then cloned. The static CreateGameScenario also names
 * the clone after the id. InstantiateGameScenario, which the scenario manager calls, starts from a
 * CFPTScenarioData and does not rename the clone.
 */
using UnityEngine;

public class CFPTGameScenarioFactory : MonoBehaviour
{
    public virtual void Init(bool forceInit = false)
    {
    }

    #region ScenarioCreation

    public static CFPTGameScenario CreateGameScenario(string scenarioId)
    {
        CFPTGameScenario result = null;

        CFPTGameScenario gameScenario = GetGameScenarioPrefab(scenarioId);

        if (gameScenario != null)
        {
            result = Instantiate(gameScenario);
            result.name = scenarioId;
        }

        return result;
    }

    public static CFPTGameScenario GetGameScenarioPrefab(string scenarioId)
    {
        CFPTGameScenario result = null;

        CFPTScenarioData scenarioData = Singleton<CFPTDataManagerImpl>.Instance.GetScenario(scenarioId);

        // A missing scenario or an empty path returns null without a message; only a path that
        // loads nothing is logged as an error.
        if (scenarioData != null && !string.IsNullOrEmpty(scenarioData.ResourcePath))
        {
            result = Resources.Load<CFPTGameScenario>(scenarioData.ResourcePath);

            if (result != null)
            {
                result.Id = scenarioId;
                result.ScenarioData = scenarioData;
            }
            else
            {
                Debug.LogError("[CFPTGameScenarioFactory] Fallo al cargar el escenario desde Resources!!!");
            }
        }

        return result;
    }

    public virtual CFPTGameScenario InstantiateGameScenario(CFPTScenarioData data)
    {
        CFPTGameScenario result = null;

        // Only data.Id is used: the prefab comes from the data manager's entry for that id, not
        // from the data passed in.
        if (data != null && !string.IsNullOrEmpty(data.Id))
        {
            result = GetGameScenarioPrefab(data.Id);

            if (result != null)
            {
                result = Instantiate(result);
            }
        }

        return result;
    }

    #endregion
}
