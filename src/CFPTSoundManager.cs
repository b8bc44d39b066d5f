/*
 * Singleton access point for the sound manager implementation, with no members of its own.
 */
using UnityEngine;

public class CFPTSoundManager : Singleton<CFPTSoundManagerImpl>
{
}
