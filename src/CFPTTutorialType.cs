/// <summary>
/// Kind of tutorial (CFPTTutorialData.Type).
/// </summary>
public enum CFPTTutorialType
{
    None
}
