/*
 * Pairs a chest category with a weight and orders chests by ascending weight.
 */
using System;

[Serializable]
public class CFPTArenaChest : IComparable
{
    public CFPTChestCategory ChestCategory;

    public float ChestWeight;

    public CFPTArenaChest()
    {
        ChestCategory = CFPTChestCategory.None;
        ChestWeight = 0f;
    }

    /// <summary>
    /// A null argument sorts before this chest and a non-chest argument throws; e.g. weights 0.2
    /// against 0.5 give -1.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj == null)
        {
            return 1;
        }

        CFPTArenaChest otherChest = obj as CFPTArenaChest;

        if (otherChest != null)
        {
            return ChestWeight.CompareTo(otherChest.ChestWeight);
        }

        throw new ArgumentException("CardProbability is null");
    }
}
