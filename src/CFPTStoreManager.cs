/*
 * Singleton access point for the store manager implementation, with no members of its own.
 */
using UnityEngine;

public class CFPTStoreManager : Singleton<CFPTStoreManagerImpl>
{
}
