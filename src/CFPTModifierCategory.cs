/// <summary>
/// Category of a modifier (CFPTModifierData.Category).
/// </summary>
public enum CFPTModifierCategory
{
    None
}
