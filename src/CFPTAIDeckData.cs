/**
 * CFPTAIDeckData
 * <summary>
 * 		This class is in charge of mantaining the in-game AI deck info.
 * </summary>
 */
[System.Serializable]
public class CFPTAIDeckData : DBData
{
}
