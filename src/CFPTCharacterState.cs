/// <summary>
/// Visible state of a wizard; each state has a colour in CFPTCharacterStatesDB. None is the state
/// before the first one is applied.
/// </summary>
public enum CFPTCharacterState
{
    None,
    Normal,
    Damaged,
    Poisoned
}
