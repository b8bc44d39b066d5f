/// <summary>
/// State of a character portrait in the selection screen. The state only moves up: Locked, then
/// Unlocked when owned, then Equipped.
/// </summary>
public enum CFPTCharacterPortraitState
{
    Locked,
    Unlocked,
    Equipped
}
