/*
 * Loads configuration from player preferences first, then from a remote JSON download, and keeps
 * whichever copy has the higher numeric Version. InitActions resets IsLoaded, reads the local copy
 * synchronously and starts a coroutine for the remote copy. The coroutine waits for the download
 * or a timeout and falls back to the local copy on failure. It then reconciles versions, saves the
 * result back to preferences and raises the loaded events. ConfigData exposes the result only once
 * IsInitialized and IsLoaded are both true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CFPTConfigManagerImpl : Manager
{
    protected const string REMOTE_CONFIG_URL = "http://projects.config.example/cow/config.json";
    protected const string PREF_LOCAL_CONFIG_DATA = "local_config";

    public bool IsLoaded
    {
        get;
        protected set;
    }

    public CFPTConfigData ConfigData
    {
        get
        {
            // Callers that read before loading finishes get a fresh default object on each read,
            // not LocalData, so edits to it are lost.
            return IsInitialized && IsLoaded ? RemoteData : new CFPTConfigData();
        }
    }

    protected CFPTConfigData LocalData;
    protected CFPTConfigData RemoteData;

    public float ConnectionTimeout = 5f;

    public static event Action<CFPTConfigData> OnLocalDataLoaded;
    public static event Action<CFPTConfigData> OnRemoteDataLoaded;
    public static event Action<CFPTConfigData> OnConfigDataLoaded;

    protected override void InitActions(bool forceInit)
    {
        base.InitActions(forceInit);

        IsLoaded = false;

        // The local load must run first, because the coroutine and SyncData compare against
        // LocalData and fall back to it.
        LoadLocalData();
        LoadRemoteData();
    }

    protected void LoadLocalData()
    {
        if (LocalData == null)
        {
            LocalData = new CFPTConfigData();
        }

        // PlayerPrefs holds the config as one JSON string under this key, and SaveRemoteData
        // writes the same key.
        string localDataSerialized = PlayerPrefs.GetString(PREF_LOCAL_CONFIG_DATA, string.Empty);
        if (!string.IsNullOrEmpty(localDataSerialized))
        {
            LocalData = CFPTConfigData.Deserialize(localDataSerialized);
        }
        else
        {
            Debug.LogError("[" + GetType().Name + "] " + "Unable to get local data. Using default.");
        }

        NotifyLocalDataLoaded(LocalData);
    }

    protected void LoadRemoteData()
    {
        if (RemoteData == null)
        {
            RemoteData = new CFPTConfigData();
        }

        StartCoroutine(LoadRemoteDataCoroutine(REMOTE_CONFIG_URL));
    }

    protected IEnumerator LoadRemoteDataCoroutine(string remoteUrl)
    {
        if (!string.IsNullOrEmpty(remoteUrl))
        {
            WWW www = new WWW(remoteUrl);

            float elapsedTime = 0.0f;
            bool timedOut = false;

            // The timeout adds up Time.deltaTime. With ConnectionTimeout at 5 and 60 fps, the loop
            // gives up after about 300 frames. The count stops while timeScale is 0.
            while (!www.isDone)
            {
                elapsedTime += Time.deltaTime;
                if (elapsedTime >= ConnectionTimeout)
                {
                    timedOut = true;
                    break;
                }

                yield return null;
            }

            if (!www.isDone || !string.IsNullOrEmpty(www.error) || timedOut)
            {
                if (timedOut)
                {
                    Debug.LogError("[" + GetType().Name + "] " + "Unable to get remote data from " + remoteUrl + ". Error: Connection Timeout");
                }
                else
                {
                    Debug.LogError("[" + GetType().Name + "] " + "Unable to get remote data from " + remoteUrl + ". Error: " + www.error);
                }

                if (LocalData != null)
                {
                    Debug.LogWarning("[" + GetType().Name + "] " + "Using local data.");
                    // RemoteData then refers to the same object as LocalData, not a copy.
                    RemoteData = LocalData;
                }
                else
                {
                    Debug.LogWarning("[" + GetType().Name + "] " + "Unable to get local data. Using default.");
                }
            }
            else
            {
                string remoteDataSerlialized = www.text;

                Debug.Log("[" + GetType().Name + "] " + elapsedTime + " : " + remoteDataSerlialized);

                // An empty response body keeps the current RemoteData unchanged before versions
                // are compared.
                if (!string.IsNullOrEmpty(remoteDataSerlialized))
                {
                    RemoteData = CFPTConfigData.Deserialize(remoteDataSerlialized);
                }
            }

            www.Dispose();

            // Versions are reconciled before saving, so preferences receive the winning copy,
            // which is then broadcast.
            SyncData();
            SaveRemoteData();

            NotifyRemoteDataLoaded(RemoteData);

            // Waiting for the end of the frame separates the remote-data event from IsLoaded and
            // the final config event.
            yield return new WaitForEndOfFrame();

            IsLoaded = true;

            NotifyConfigDataLoaded();

            yield return null;
        }
        else
        {
            Debug.LogError("[" + GetType().Name + "] " + "Unable to get remote data from " + remoteUrl + ". Using Local data. Error: NULL or EMPTY URL");

            if (LocalData != null)
            {
                Debug.LogWarning("[" + GetType().Name + "] " + "Using local data.");
                RemoteData = LocalData;
            }
            else
            {
                Debug.LogWarning("[" + GetType().Name + "] " + "Unable to get local data. Using default.");
            }

            // With no URL, nothing is synced or saved, and IsLoaded is set at once without the
            // frame wait of the download path.
            IsLoaded = true;
            NotifyConfigDataLoaded();

            yield return null;
        }
    }

    /// <summary>
    /// Compares the Version strings as integers, with a missing or unparsable value counting as 0.
    /// For example, local "3" against remote "2" keeps the local copy. A remote "abc" counts as 0,
    /// so any positive local version wins.
    /// </summary>
    protected void SyncData()
    {
        if (RemoteData == null)
        {
            RemoteData = new CFPTConfigData();
        }

        if (LocalData != null)
        {
            int localVersion = 0;
            int remoteVersion = 0;

            if (!string.IsNullOrEmpty(LocalData.Version))
            {
                try
                {
                    localVersion = int.Parse(LocalData.Version);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    localVersion = 0; 
                }
            }

            if (!string.IsNullOrEmpty(RemoteData.Version))
            {
                try
                {
                    remoteVersion = int.Parse(RemoteData.Version);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    remoteVersion = 0;
                }
            }

            // On a tie the remote copy is kept, because only a strictly higher local version
            // replaces it.
            if (localVersion > remoteVersion)
            {
                Debug.Log("[" + GetType().Name + "] " + "Local config data is newer. Ignoring remote data");
                RemoteData = LocalData;
            }
            else if (remoteVersion > localVersion)
            {
                Debug.Log("[" + GetType().Name + "] " + "Remote config data is newer. Syncing data...");
            }
            else
            {
                Debug.Log("[" + GetType().Name + "] " + "Local Config Data is up-to-date.");
            }
        }
        else
        {
            // Without local data the remote copy stays as it is and is saved next by
            // SaveRemoteData.
            Debug.Log("[" + GetType().Name + "] " + "There is no local config data. Saving remote config data.");
        }
    }

    /// <summary>
    /// Overwrites the preference key each time loading finishes, so the next start reads this copy
    /// as LocalData.
    /// </summary>
    protected void SaveRemoteData()
    {
        if (RemoteData != null)
        {
            PlayerPrefs.SetString(PREF_LOCAL_CONFIG_DATA, CFPTConfigData.Serialize(RemoteData));
        }
    }

    protected void NotifyLocalDataLoaded(CFPTConfigData localData)
    {
        if (OnLocalDataLoaded != null)
        {
            OnLocalDataLoaded(localData);
        }
    }

    protected void NotifyRemoteDataLoaded(CFPTConfigData remoteData)
    {
        if (OnRemoteDataLoaded != null)
        {
            OnRemoteDataLoaded(remoteData);
        }
    }

    protected void NotifyConfigDataLoaded()
    {
        if (OnConfigDataLoaded != null)
        {
            OnConfigDataLoaded(RemoteData);
        }
    }
}
