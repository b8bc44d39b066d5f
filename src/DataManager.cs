/*
 * Manager base with a lookup helper that reads a record from a given database and logs a warning
 * naming the subclass when none is found.
 */
using UnityEngine;

public class DataManager : Manager
{
    protected virtual T GetDBData<T>(string id, DataBase<T> database) where T : DBData
    {
        T result = null;
        if (database != null)
        {
            result = database.GetValue(id);
        }
        if (result == null)
        {
            Debug.LogWarning("[" + GetType().Name + "] Unable to get DBData: " + id);
        }
        return result;
    }
}
