/// <summary>
/// Step of the open-chest pop-up: waiting for the first tap, revealing items, then done.
/// </summary>
public enum CFPTUIChestState
{
    ReadyToOpen,
    Opened,
    Done
}
