// Stand-in for Wwise's AkSoundEngine (Wwise Unity integration, global namespace): no sound is
// played; each posted event is logged by name.
using UnityEngine;

public static class AkSoundEngine
{
    public static void PostEvent(string in_pszEventName, GameObject in_gameObjectID)
    {
        Debug.Log("[Wwise] PostEvent " + in_pszEventName);
    }
}
