/*
 * Exposes one shared CFPTGameCardProviderImpl instance through the Singleton base.
 */
using UnityEngine;

public class CFPTGameCardProvider : Singleton<CFPTGameCardProviderImpl> {
}
