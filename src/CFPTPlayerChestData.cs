using System;
using UnityEngine;

/// <summary>
/// CFPTPlayerChestData is a data model class that stores information about a player's chest.
/// </summary>
[System.Serializable]
public class CFPTPlayerChestData : IComparable
{
    public string ChestId;
    public CFPTChestCategory ChestCategory;
    public string RewardId;
    /// <summary>
    /// -1 until a slot from 0 to 3 is assigned. This is also the sort key.
    /// </summary>
    public int slotId;
    public string OpeningTime;
    public bool IsWaiting;

    public CFPTPlayerChestData()
    {
        ChestId = string.Empty;
        ChestCategory = CFPTChestCategory.None;
        RewardId = string.Empty;
        slotId = -1;
        OpeningTime = string.Empty;
        IsWaiting = true;
    }

    /// <summary>
    /// Compares the current CFPTPlayerChestData object with another object.
    /// </summary>
    /// <param name="obj">The object to compare to the current CFPTPlayerChestData object.</param>
    /// <returns>An integer representing the comparison result. Returns 0 if the objects are equal, -1 if the current object is less than the other object, and 1 if the current object is greater than the other object.</returns>
    int IComparable.CompareTo(object obj)
    {
        int compareToValue = 0;
        if (obj != null && obj is CFPTPlayerChestData)
        {
            CFPTPlayerChestData other = (CFPTPlayerChestData)obj;
            compareToValue = this.slotId.CompareTo(other.slotId);
        }
        else
        {
            compareToValue = 1;
        }

        return compareToValue;
    }
}
