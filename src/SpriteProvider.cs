/// <summary>
/// Empty subclass of Singleton&lt;SpriteProviderImpl&gt; that adds no members.
/// </summary>
public class SpriteProvider : Singleton<SpriteProviderImpl>
{
    
}
