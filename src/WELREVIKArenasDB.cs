using UnityEngine;

/// <summary>
/// Editor asset that holds the list of arena records.
/// </summary>
[CreateAssetMenu(fileName = "WELREVIKArenasDB", menuName = "WELREVIKAssets/ArenasDB", order = 1)]
public class WELREVIKArenasDB : DataBase<WELREVIKArenaData>
{
}
