/*
 * Keeps a string-keyed skills dictionary. Init runs LoadSkillsData once, or again when forced, and
 * then marks the manager initialized.
 */
using System.Collections.Generic;
using UnityEngine;

#region

#endregion

public class CFPTSkillsManagerImpl : MonoBehaviour
{
    public bool IsInitialized { get; protected set; }
    public Dictionary<string, CFPTSkillsData> Skills { get; protected set; }

    public virtual void Init(bool forceInit = false)
    {
        if (!IsInitialized || forceInit)
        {
            LoadSkillsData();
            IsInitialized = true;
        }
    }

    /// <summary>
    /// Only creates an empty dictionary when none exists, so a forced re-init keeps earlier
    /// entries.
    /// </summary>
    protected virtual void LoadSkillsData()
    {
        if (Skills == null)
        {
            Skills = new Dictionary<string, CFPTSkillsData>();
        }
    }
}
