/// <summary>
/// Kind of magic a card applies (see CFPTCardData.Type and CFPTCardData.Types).
/// </summary>
public enum CFPTCardType
{
    Attack,
    Defense,
    Buff,
    Debuff
}
