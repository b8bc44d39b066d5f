/*
 * Declares no members and only derives from Singleton over CFPTCreatureManagerImpl.
 */
using UnityEngine;

public class CFPTCreatureManager : Singleton<CFPTCreatureManagerImpl>
{
}
