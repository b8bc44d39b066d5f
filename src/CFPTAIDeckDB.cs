using UnityEngine;

/**
 * CFPTAIDeckDB.
 * <summary>
 *      This class contains all the info about AI decks of the game
 * </summary>
 */
[CreateAssetMenu(fileName = "CFPTAIDeckDB", menuName = "CFPTAssets/CFPTAIDeckDB", order = 1)]
public class CFPTAIDeckDB : DataBase<CFPTAIDeckData>
{
}
