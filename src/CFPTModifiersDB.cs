/*
 * Database asset of modifier records, created from the CFPTAssets/ModifiersDB menu entry.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CFPTModifiersDB", menuName = "CFPTAssets/ModifiersDB", order = 1)]
public class CFPTModifiersDB : DataBase<CFPTModifierData>
{

}
