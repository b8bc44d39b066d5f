/// <summary>
/// Prototypes the UIPTMenu can open.
/// </summary>
public enum ProtoEnum
{
    CardFighter,
    CardFighterMP,
    TetrisAttack,
    CATSHeroes,
    Ballz,
    BallzSP
}
