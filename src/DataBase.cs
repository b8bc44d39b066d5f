/*
 * Asset holding a record list that GetValue searches in order by Id.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataBase<T> : ScriptableObject where T : DBData
{
    public List<T> DBValues;

    /// <summary>
    /// First record whose Id equals id, ordinal and case-sensitive; null for an empty id, an empty
    /// list or no match.
    /// </summary>
    public virtual T GetValue(string id)
    {
        T result = null;
        if (string.IsNullOrEmpty(id) == false && DBValues != null && DBValues.Count > 0)
        {
            foreach (T value in DBValues)
            {
                if (value != null && string.IsNullOrEmpty(value.Id) == false && value.Id.Equals(id))
                {
                    result = value;
                    break;
                }
            }
        }
        return result;
    }
}
