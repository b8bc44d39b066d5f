// Stand-in for Wwise's AkCallbackManager (Wwise Unity integration, global namespace): the shape of
// the callback a bank load calls when it finishes.
using System;

public static class AkCallbackManager
{
    public delegate void BankCallback(uint in_bankID, IntPtr in_InMemoryBankPtr, AKRESULT in_eLoadResult, uint in_memPoolId, object in_Cookie);
}
