/*
 * An asset, creatable from the editor's asset menu, holding the level rows. GetPlayerLevelData
 * scans them in order and returns the first row whose LevelNumber matches. It returns null when
 * the list is empty or lacks that level.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CFPTPlayerLevelsDB", menuName = "CFPTAssets/CFPTPlayerLevelsDB", order = 1)]
public class CFPTPlayerLevelsDB : ScriptableObject
{
    public List<CFPTPlayerLevelData> PlayerLevels;

    public CFPTPlayerLevelData GetPlayerLevelData(int levelNumber)
    {
        CFPTPlayerLevelData result = null;
        if (PlayerLevels != null && PlayerLevels.Count > 0)
        {
            foreach (CFPTPlayerLevelData data in PlayerLevels)
            {
                if (data != null && data.LevelNumber == levelNumber)
                {
                    result = data;
                    break;
                }
            }
        }
        return result;
    }
}
