/*
 * Serializable inclusive float range, defaulting to 0 to 1, with a membership test.
 */
using UnityEngine;

[System.Serializable]
public class CFPTFloatRange
{
    public float Min;
    public float Max;

    public CFPTFloatRange()
    {
        Min = 0f;
        Max = 1.0f;
    }

    public bool IsWithinRange(float value)
    {
        return value >= Min && value <= Max;
    }
}
