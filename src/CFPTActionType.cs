/// <summary>
/// Kind of card action (CFPTActionData.Type).
/// </summary>
public enum CFPTActionType
{
    Damage
}
