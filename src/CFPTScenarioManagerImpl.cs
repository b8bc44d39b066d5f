/*
 * Owns the game's scenarios. Init does three things in order: it makes a container object for
 * spawned scenarios, loads the scenario data into a dictionary keyed by id, and finds and
 * initializes a scenario factory. CreateGameScenario then looks up the data, has the factory
 * instantiate it and parents the result under the container, so Init must have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class CFPTScenarioManagerImpl : MonoBehaviour
{
    protected const string GAMESCENARIO_CONTAINER_NAME = "_GameScenarioContainer";

    public bool IsInitialized { get; protected set; }

    public GameObject ScenarioContent;

    public CFPTGameScenarioFactory ScenarioFactory;

    public Dictionary<string, CFPTScenarioData> Scenarios { get; protected set; }

    public virtual void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            InitActions();
            LoadScenariosData();
            LoadGameScenarioFactory();
            IsInitialized = true;
        }
    }

    protected virtual void InitActions()
    {
        if (ScenarioContent == null)
        {
            ScenarioContent = new GameObject(GAMESCENARIO_CONTAINER_NAME);
            ScenarioContent.transform.SetAsFirstSibling();
        }
    }

    protected virtual void LoadScenariosData()
    {
        // Scenarios is only loaded while it is null, so a forced Init keeps the existing
        // dictionary.
        if (Scenarios == null)
        {
            List<CFPTScenarioData> scenariosTemp = Singleton<CFPTDataManagerImpl>.Instance.GetScenarios();

            if (scenariosTemp != null && scenariosTemp.Count > 0)
            {
                Scenarios = new Dictionary<string, CFPTScenarioData>();

                foreach (CFPTScenarioData scenarioData in scenariosTemp)
                {
                    // Unlike the arena list, null entries are not skipped here. A null entry or a
                    // repeated Id throws, leaving Scenarios partly filled.
                    Scenarios.Add(scenarioData.Id, scenarioData);
                }
            }
        }

        if (Scenarios == null)
        {
            Scenarios = new Dictionary<string, CFPTScenarioData>();
        }
    }

    protected virtual void LoadGameScenarioFactory()
    {
        // A factory set in the inspector is used first; otherwise the first one found in the
        // loaded scenes. With none, CreateGameScenario returns null.
        if (ScenarioFactory == null)
        {
            ScenarioFactory = FindObjectOfType<CFPTGameScenarioFactory>();
        }

        if (ScenarioFactory != null)
        {
            ScenarioFactory.Init();
        }
    }

    #region Data

    public virtual CFPTScenarioData GetScenarioData(string scenarioId)
    {
        CFPTScenarioData result = null;

        if (!string.IsNullOrEmpty(scenarioId) && Scenarios != null && Scenarios.ContainsKey(scenarioId))
        {
            result = Scenarios[scenarioId];
        }

        return result;
    }

    #endregion

    #region GameScenario

    public virtual CFPTGameScenario CreateGameScenario(string scenarioId)
    {
        CFPTGameScenario result = null;

        // An unknown id gives null data, which the factory turns into a null result.
        CFPTScenarioData scenarioData = GetScenarioData(scenarioId);

        if (ScenarioFactory != null)
        {
            result = ScenarioFactory.InstantiateGameScenario(scenarioData);

            if (result != null)
            {
                // Relies on ScenarioContent, which InitActions creates when none is assigned.
                result.transform.SetParent(ScenarioContent.transform);
            }
        }

        return result;
    }

    #endregion
}
