/*
 * Makes CFPTChestManagerImpl reachable as CFPTChestManager.Instance through the Singleton base,
 * with no members of its own.
 */
using UnityEngine;

public class CFPTChestManager : Singleton<CFPTChestManagerImpl>
{

}
