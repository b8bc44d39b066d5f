using System;

/// <summary>
/// A chest entry that sorts by ChestWeight, with lower weights first.
/// </summary>
[Serializable]
public class WELREVIKArenaChest : IComparable
{
    public WELREVIKChestCategory ChestCategory;

    public float ChestWeight;

    public WELREVIKArenaChest()
    {
        ChestCategory = WELREVIKChestCategory.None;
        ChestWeight = 0f;
    }

    public int CompareTo(object obj)
    {
        // A null object always sorts before any chest.
        if (obj == null)
        {
            return 1;
        }

        WELREVIKArenaChest otherChest = obj as WELREVIKArenaChest;

        if (otherChest != null)
        {
            return ChestWeight.CompareTo(otherChest.ChestWeight);
        }

        // Comparing against an object of a different type throws.
        throw new ArgumentException("CardProbability is null");
    }
}
