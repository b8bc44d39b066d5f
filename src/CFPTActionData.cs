/*
 * Serializable settings for one card action: an id, an action type, a trigger and two resource
 * paths, defaulting to a Damage action triggered on deploy with empty strings.
 */
using System;
using UnityEngine;

[Serializable]
public class CFPTActionData
{
    public string            Id;
    public CFPTActionType      Type;
    public CFPTActionTrigger     Trigger;
    public string            GameActionResourcePath;
    public string            EffectResourcePath;

    public CFPTActionData()
    {
        Id              = string.Empty;
        Type            = CFPTActionType.Damage;
        Trigger         = CFPTActionTrigger.OnDeploy;
        GameActionResourcePath  = string.Empty;
        EffectResourcePath      = string.Empty;
    }
}
