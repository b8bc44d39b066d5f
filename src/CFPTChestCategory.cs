/// <summary>
/// Category of a chest; None means no chest is set.
/// </summary>
public enum CFPTChestCategory
{
    None,
    Common,
    Epic,
    Legendary
}
