using UnityEngine;

/// <summary>
/// CFPTPlayerControllerData is a MonoBehaviour that holds data for the player controller.
/// </summary>
public class CFPTPlayerControllerData : MonoBehaviour
{
    /// <summary>
    /// Three copies of the config: the starting values, the upper limits and the live values during
    /// play.
    /// </summary>
    public CFPTPlayerControllerConfigData InitialData;
    public CFPTPlayerControllerConfigData MaxData;
    public CFPTPlayerControllerConfigData CurrentData;
    public CFPTPlayerControllerHandData Hand;
}
