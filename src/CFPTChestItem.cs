/*
 * Plain loot entry holding an id, item type, amount and coin value.
 */
using System;


#region

#endregion

public class CFPTChestItem
{
    public String Id;
    public CFPTChestItemType ChestItemType;
    public int amount;
    public int coins;
}
