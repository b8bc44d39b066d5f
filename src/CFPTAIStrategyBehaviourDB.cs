using UnityEngine;

/// <summary>
/// Creates an editor asset holding all behaviour data entries, looked up by id.
/// </summary>
[CreateAssetMenu(fileName = "CFPTAIStrategyBehaviourDB", menuName = "CFPTAssets/CFPTAIStrategyBehaviourDB", order = 1)]
/**
 * CFPTAIStrategyBehaviourDB.
 * <summary>
 *      This class contains all the info about AI strategy behaviours of the game
 * </summary>
 */
public class CFPTAIStrategyBehaviourDB : DataBase<CFPTAIStrategyBehaviourData>
{
}
