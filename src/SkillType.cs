/// <summary>
/// Kind of skill (CFPTSkillsData.Type).
/// </summary>
public enum SkillType
{
    None
}
