/*
 * Exposes the action manager implementation through the generic singleton base.
 */
using UnityEngine;

public class CFPTActionManager : Singleton<CFPTActionManagerImpl>
{
}
