// Stand-in for Wwise's AkBankManager (Wwise Unity integration, global namespace): a bank load is
// logged and reports success on the next frame, as the sound engine calls back asynchronously;
// unloading is logged.
using System;
using UnityEngine;
using UnityEngine.StandIn;

public static class AkBankManager
{
    /// <summary>AK_DEFAULT_POOL_ID: the bank goes in the sound engine's default memory pool.</summary>
    const uint DefaultPoolId = unchecked((uint)-1);

    /// <summary>
    /// Calls back at the end of the next frame with the bank's id (Wwise's FNV-1 hash of the
    /// lower-case name), no in-memory pointer, AK_Success, the default pool and no cookie. An
    /// exception in the callback is logged and the frame goes on.
    /// </summary>
    public static void LoadBankAsync(string name, AkCallbackManager.BankCallback callback)
    {
        Debug.Log("[Wwise] LoadBankAsync " + name);
        uint bankId = IdFromString(name);
        Engine.NextFrame(() =>
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback(bankId, IntPtr.Zero, AKRESULT.AK_Success, DefaultPoolId, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        });
    }

    public static void DoUnloadBanks()
    {
        Debug.Log("[Wwise] DoUnloadBanks");
    }

    /// <summary>Wwise's short id of a name: 32-bit FNV-1 over the lower-case characters.</summary>
    static uint IdFromString(string name)
    {
        uint hash = 2166136261;
        foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name.ToLowerInvariant()))
        {
            hash = unchecked(hash * 16777619);
            hash ^= b;
        }
        return hash;
    }
}
