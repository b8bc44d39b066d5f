/// <summary>
/// Kind of tutorial step (CFPTTutorialStepData.Type).
/// </summary>
public enum CFPTTutorialStepType
{
    None
}
