/*
 * A DataBase of CFPTStoreItemData entries that can be created as an asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CFPTStoreItemsDB", menuName = "CFPTAssets/CFPTStoreItemsDB", order = 1)]
public class CFPTStoreItemsDB : DataBase<CFPTStoreItemData>
{

}
