/*
 * Serializable min and max pair; GetRange returns a random float between Min and Max, both
 * inclusive.
 */
using System;
using UnityEngine;

#region

#endregion

[Serializable]
public class CFPTChestRange
{
    public float Min;   //Min
    public float Max;   //Max

    // Use this for initialization
    public CFPTChestRange()
    {
        Min = 0.0f;
        Max = 0.0f;
    }

    public float GetRange()
    {
        return UnityEngine.Random.Range(Min, Max);
    }
}
