/// <summary>
/// Kind of item sold in the store; None means no type is set.
/// </summary>
public enum CFPTStoreItemType
{
    None,
    Charater,
    Chest,
    SoftCoins,
    CardUpgrade
}
