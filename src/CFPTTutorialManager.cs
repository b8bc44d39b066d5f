/// <summary>
/// Singleton subclass with CFPTTutorialManagerImpl as its type argument; it declares no members.
/// </summary>
public class CFPTTutorialManager : Singleton<CFPTTutorialManagerImpl>
{

}
