/// <summary>
/// Singleton subclass with CFPTTutorialStepProviderImpl as its type argument; it declares no
/// members.
/// </summary>
public class CFPTTutorialStepProvider : Singleton<CFPTTutorialStepProviderImpl>
{

}
