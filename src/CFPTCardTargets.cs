/// <summary>
/// What a card aims at (CFPTGameCard.GetTargetGO). None, the default, falls back to the opposing
/// wizard.
/// </summary>
public enum CFPTCardTargets
{
    None,
    All,
    Creatures,
    MeleeCreatures,
    RangedCreatures,
    Wizard
}
