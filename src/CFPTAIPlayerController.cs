using UnityEngine;

/// <summary>
/// Player controller played by the computer through its strategy controller.
/// </summary>
public class CFPTAIPlayerController : CFPTPlayerController
{
    public CFPTAIStrategyController AIController;
}
