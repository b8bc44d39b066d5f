/*
 * Gives static access to CFPTScenarioManagerImpl through the inherited Singleton Instance.
 */
using UnityEngine;

public class CFPTScenarioManager : Singleton<CFPTScenarioManagerImpl>
{
}
