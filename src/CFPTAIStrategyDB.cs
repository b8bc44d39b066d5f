using UnityEngine;

/**
 * CFPTAIStrategyDB.
 * <summary>
 *      This class contains all the info about AI strategies of the game
 * </summary>
 */
[CreateAssetMenu(fileName = "CFPTAIStrategyDB", menuName = "CFPTAssets/CFPTAIStrategyDB", order = 1)]
public class CFPTAIStrategyDB : DataBase<CFPTAIStrategyData>
{
}
