using UnityEngine;

/**
 * CFPTAIStrategyBehaviourData
 * <summary>
 * 		This class is in charge of mantaining the in-game AI strategy behaviour info.
 * </summary>
 */
[System.Serializable]
public class CFPTAIStrategyBehaviourData : DBData
{
    /// <summary>
    /// When true, the controller may pick another behaviour while this one is still running.
    /// </summary>
    public bool IsCancellable;

    /// <summary>
    /// Lets this behaviour replace a cancellable active one; without it, it can only start when
    /// none is active.
    /// </summary>
    public bool CancelActiveBehaviourIfAble;
}
