/// <summary>
/// Kind of loot rolled from a chest (CFPTChestItem).
/// </summary>
public enum CFPTChestItemType
{
    Card,
    SoftCoin,
    HardCoin,
    Experience,
    Points
}
