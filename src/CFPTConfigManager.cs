/*
 * Declares no members and only derives from Singleton over CFPTConfigManagerImpl.
 */
using UnityEngine;

public class CFPTConfigManager : Singleton<CFPTConfigManagerImpl>
{
}
