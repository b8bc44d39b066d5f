/*
 * Asset type for a DataBase of CFPTScenarioData, made from the CFPTAssets/ScenariosDB menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CFPTScenariosDB", menuName = "CFPTAssets/ScenariosDB", order = 1)]
public class CFPTScenariosDB : DataBase<CFPTScenarioData>
{
}
