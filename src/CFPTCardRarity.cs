/// <summary>
/// Rarity of a card, from most to least common. Chest rarity configurations sort by this order
/// (CFPTChestCardRarityConfiguration.CompareTo), and Elite sits between Epic and Legendary: the AI
/// card levels treat it like Epic.
/// </summary>
public enum CFPTCardRarity
{
    Common,
    Rare,
    Epic,
    Elite,
    Legendary
}
