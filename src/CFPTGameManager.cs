/// <summary>
/// Singleton accessor whose Instance is the game manager implementation.
/// </summary>
public class CFPTGameManager : Singleton<CFPTGameManagerImpl> {
}
