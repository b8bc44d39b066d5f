using UnityEngine;
using System.Collections.Generic;

// This attribute adds an asset called "CFPTTutorialsDB" to the Asset / Create / CFPTAssets menu in the editor. This is used
// to create the config files containing Data for tutorials.
[CreateAssetMenu(fileName = "CFPTTutorialsDB", menuName = "CFPTAssets/CFPTTutorialsDB", order = 1)]
public class CFPTTutorialDB : DataBase<CFPTTutorialData>
{

}

/// <summary>
/// One tutorial entry: its type, the scene it runs in, auto-finish settings and the string keys of
/// its steps.
/// </summary>
[System.Serializable]
public class CFPTTutorialData : DBData
{
    public CFPTTutorialType Type;

    public CFPTSceneEnum Scene;

    public bool IsAutoFinished;

    public float AutoFinishTime;

    /// <summary>
    /// Starts as an empty list, never null, for new entries.
    /// </summary>
    public List<string> Steps;

    public CFPTTutorialData()
    {
        Type = CFPTTutorialType.None;
        Scene = CFPTSceneEnum.MainMenu;
        IsAutoFinished = false;
        AutoFinishTime = 0f;
        Steps = new List<string>();
    }
}
