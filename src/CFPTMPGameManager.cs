/// <summary>
/// Singleton access to CFPTMPGameManagerImpl, the multiplayer game manager.
/// </summary>
public class CFPTMPGameManager : Singleton<CFPTMPGameManagerImpl>
{
}
