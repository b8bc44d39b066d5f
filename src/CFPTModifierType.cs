/// <summary>
/// Kind of modifier (CFPTModifierData.Type).
/// </summary>
public enum CFPTModifierType
{
    None
}
