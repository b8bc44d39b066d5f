/// <summary>
/// Singleton subclass with CFPTTutorialProviderImpl as its type argument; it declares no members.
/// </summary>
public class CFPTTutorialProvider : Singleton<CFPTTutorialProviderImpl>
{

}
