/*
 * Binds CFPTRewardManagerImpl to the shared Singleton base, adding no members of its own.
 */
using UnityEngine;

public class CFPTRewardManager : Singleton<CFPTRewardManagerImpl>
{

}
