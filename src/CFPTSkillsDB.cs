/*
 * Asset-menu database asset of skill data entries, with no added behavior.
 */
using UnityEngine;

#region

#endregion

[CreateAssetMenu(fileName = "CFPTSkillsDB", menuName = "CFPTAssets/CFPTSkillsDB", order = 1)]
public class CFPTSkillsDB : DataBase<CFPTSkillsData>
{

}
