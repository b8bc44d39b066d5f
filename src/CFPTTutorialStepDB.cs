using UnityEngine;

// This attribute adds an asset called "CFPTTutorialStepsDB" to the Asset / Create / CFPTAssets menu in the editor. This is used
// to create the config files containing Data for tutorial steps.
[CreateAssetMenu(fileName = "CFPTTutorialStepsDB", menuName = "CFPTAssets/CFPTTutorialStepsDB", order = 1)]
public class CFPTTutorialStepDB : DataBase<CFPTTutorialStepData>
{

}

/// <summary>
/// Settings for one tutorial step, edited in the step database asset.
/// </summary>
[System.Serializable]
public class CFPTTutorialStepData : DBData
{
    public CFPTTutorialStepType Type;

    public bool IsCheckpointStep;

    public string TextToShow;

    public bool RestartOnFail;

    public bool IsAutoFinished;

    public float AutoFinishTime;

    public float DelayToShow;

    /// <summary>
    /// The default of 2 is set both here and in the constructor.
    /// </summary>
    public float DelayToDestroy = 2f;

    public bool WaitForEventToShow;

    public bool PauseGame;

    public bool PauseAI;

    public CFPTTutorialStepData()
    {
        Type = CFPTTutorialStepType.None;
        IsCheckpointStep = false;
        // By default, a failed step restarts.
        RestartOnFail = true;
        IsAutoFinished = false;
        AutoFinishTime = 0f;
        DelayToShow = 0f;
        WaitForEventToShow = false;
        PauseGame = false;
        PauseAI = false;
        TextToShow = string.Empty;
        DelayToDestroy = 2f;
    }
}
