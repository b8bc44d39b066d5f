/// <summary>
/// State of a chest slot in the main menu (CFPTUIChestController). Empty, the default, is a slot
/// with no chest.
/// </summary>
public enum CFPTChestState
{
    Empty,
    Locked,
    ReadyToStartOpen,
    Opening,
    Unlocked
}
