using UnityEngine;

/// <summary>
/// Editor asset that holds the list of scenario records.
/// </summary>
[CreateAssetMenu(fileName = "WELREVIKScenariosDB", menuName = "WELREVIKAssets/ScenariosDB", order = 1)]
public class WELREVIKScenariosDB : DataBase<WELREVIKScenarioData>
{
}
