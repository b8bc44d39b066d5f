/*
 * Derives from Singleton<CFPTCharacterManagerImpl> and adds no members.
 */
using UnityEngine;

public class CFPTCharacterManager : Singleton<CFPTCharacterManagerImpl> {
}
