using UnityEngine;
using System.Collections.Generic;

/**
 * CFPTAIStrategyData
 * <summary>
 * 		This class is in charge of mantaining the in-game AI strategy info.
 * </summary>
 */
[System.Serializable]
public class CFPTAIStrategyData : DBData
{
    public List<string> Behaviours;

    /// <summary>
    /// Values of zero or less fall back to one analysis per second.
    /// </summary>
    public float AnalysisPerSecond = 1.0f;

    /// <summary>
    /// When false, the controller picks at random among eligible behaviours instead of the first in
    /// list order.
    /// </summary>
    public bool SelectFirstAvailableBehaviour = true;
}
