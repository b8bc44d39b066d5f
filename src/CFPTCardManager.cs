/// <summary>
/// Ties the card manager to the generic Singleton base over CFPTCardManagerImpl.
/// </summary>
public class CFPTCardManager : Singleton<CFPTCardManagerImpl> {
  public CFPTCardManager( ) {
  }
}
