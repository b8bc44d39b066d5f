/*
 * Asset type for a DataBase of CFPTArenaData, made from the CFPTAssets/ArenasDB menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CFPTArenasDB", menuName = "CFPTAssets/ArenasDB", order = 1)]
public class CFPTArenasDB : DataBase<CFPTArenaData>
{
}
