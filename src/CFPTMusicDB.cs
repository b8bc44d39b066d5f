/*
 * Asset-menu database asset of music data entries, with no added behavior.
 */
using UnityEngine;

#region

#endregion

[CreateAssetMenu(fileName = "CFPTMusicDB", menuName = "CFPTAssets/MusicDB", order = 1)]
public class CFPTMusicDB : DataBase<CFPTMusicData>
{
}
