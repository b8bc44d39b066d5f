/*
 * Multiplayer game manager that adds nothing to CFPTGameManagerImpl.
 */
using UnityEngine;

public class CFPTMPGameManagerImpl : CFPTGameManagerImpl
{

}
