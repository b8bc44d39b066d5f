/// <summary>
/// How a creature fights, used to pick melee or ranged targets.
/// </summary>
public enum CFPTCreatureType
{
    Melee,
    Ranged
}
