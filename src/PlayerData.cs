/// <summary>
/// Player record type with no members beyond the base record.
/// </summary>
public class PlayerData : DBData
{
}
