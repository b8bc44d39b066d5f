/// <summary>
/// Identifies a pivot on an actor (CFPTActorPivotConfig). The code names no pivot, so ids are
/// plain numbers set in the data.
/// </summary>
public enum CFPTActorPivotId
{
}
