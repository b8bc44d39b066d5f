/// <summary>
/// Icon shown by a CFPTUIStaticCounterController. The value indexes its Sprites array, so the
/// array follows this order; Text is last and has no icon, so a three-sprite array leaves it
/// blank. Soft and Coins name the soft coin, Hard and Gems the hard coin.
/// </summary>
public enum CFPTUICounterType
{
    SoftCoin = 0,
    HardCoin = 1,
    Points = 2,
    Text = 3,

    Soft = SoftCoin,
    Coins = SoftCoin,
    Hard = HardCoin,
    Gems = HardCoin
}
