/*
 * Exposes, through its Singleton base, the shared arena manager instance.
 */
using UnityEngine;


public class CFPTArenaManager : Singleton<CFPTArenaManagerImpl>
{
	
}
