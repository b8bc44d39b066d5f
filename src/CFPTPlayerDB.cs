/*
 * Unity asset menu entry for a database of CFPTPlayerData records.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CFPTPlayerDB", menuName = "CFPTAssets/CFPTPlayerDB", order = 1)]
public class CFPTPlayerDB : DataBase<CFPTPlayerData>
{
}
