/// <summary>
/// Identifies the two fighters; the value is also the key of CFPTGameMode.PlayerControllers. The
/// code uses several names for each: the first player is the local user, the second the opponent.
/// </summary>
public enum PlayerControllerId
{
    Player01 = 0,
    Player02 = 1,

    Player1 = Player01,
    Player2 = Player02,

    PLAYER = Player01,
    OPPONENT = Player02,

    Local = Player01,
    Remote = Player02
}
