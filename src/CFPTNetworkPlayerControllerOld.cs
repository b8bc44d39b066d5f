/*
 * Links one player controller to Photon. The public *RPC methods send named commands through the
 * attached photonView, and the matching [PunRPC] handlers run on each target client, forwarding to
 * the CFPTPlayerController on the same object. Joined is expected first: it caches the controller
 * and sets IsJoined, which gates the master client's Update loop that keeps broadcasting
 * serialized player data. Most other handlers fetch the controller lazily in case they run before
 * it is cached. When the game mode starts, only the master sends GameStarted with a server
 * timestamp, which the other clients use to shift their game clock.
 */
using Photon;
using UnityEngine;

public class CFPTNetworkPlayerControllerOld : Photon.MonoBehaviour
{
    #region PROTECTED_VARIABLES

    /// <summary>
    /// Set by Joined or lazily by the handlers. Update and UpdatePlayerData read it with no null
    /// check, so they assume it has already been set.
    /// </summary>
    private CFPTPlayerController PlayerController;
    /// <summary>
    /// Seconds gathered since the last broadcast; set back to zero each time it reaches
    /// maxUpdateTime.
    /// </summary>
    protected float currentUpdateTime;
    protected bool IsJoined;

    #endregion

    #region PUBLIC_VARIABLES

    /// <summary>
    /// Seconds between the master client's data broadcasts. With 2 at 60 fps, the counter takes
    /// about 120 frames to pass 2, then one more frame sends and resets it, so a send goes out
    /// about every 2 s plus one frame.
    /// </summary>
    public float maxUpdateTime = 2f;

    #endregion

    protected void OnEnable()
    {
        GameMode.OnGameModeStarted += CFPTMPGameMode_OnGameModeStarted;
    }

    protected void OnDisable()
    {
        GameMode.OnGameModeStarted -= CFPTMPGameMode_OnGameModeStarted;
    }

    /// <summary>
    /// The broadcast runs only on the master client, after Joined, while the game mode is started
    /// and at least two player controllers exist.
    /// </summary>
    protected void Update()
    {
        //IF ESTHE MAIN CLIENT UPDATE HIS OWN PROPS
        if (IsJoined && PhotonNetwork.isMasterClient && Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted &&
            Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.PlayerControllers != null &&
            Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.PlayerControllers.Count >= 2)
        {
            if (currentUpdateTime < maxUpdateTime)
            {
                currentUpdateTime += Time.deltaTime;
            }
            else
            {
                currentUpdateTime = 0f;
                if (PlayerController.IsInitialized)
                {
                    // AllViaServer routes the command through the server, so the master also
                    // receives its own UpdatePlayerData, like every other client does.
                    UpdatePlayerDataRPC(PlayerController.Id, CFPTPlayerControllerConfigData.Serialize(PlayerController.Data.CurrentData), PhotonTargets.AllViaServer);
                }
            }
        }
    }

    public virtual void JoinedRPC(PhotonTargets target)
    {
        CallRPC("Joined",target);
    }

    public virtual void GameStartedRPC(PhotonTargets target)
    {
        // The server time in milliseconds travels with the command, so each receiver can measure
        // how long it took to arrive.
        CallRPC("GameStarted", target, PhotonNetwork.ServerTimestamp);
    }

    public virtual void GameFinishedRPC(PhotonTargets target, PlayerControllerId playerDead)
    {
        CallRPC("GameFinished", target,playerDead);
    }

    public virtual void GameWonRPC(PhotonTargets target)
    {
        CallRPC("GameWon", target);
    }

    public virtual void GameLostRPC(PhotonTargets target)
    {
        CallRPC("GameLost", target);
    }

    public virtual void PlayCardRPC(string cardId, PhotonTargets target)
    {
        CallRPC("PlayCard", target, cardId, PhotonNetwork.ServerTimestamp);
    }

    public virtual void DiscardCardRPC(string cardId, PhotonTargets target)
    {
        CallRPC("DiscardCard", target, cardId);
    }

    public virtual void UpdatePlayerDataRPC(PlayerControllerId id, string data, PhotonTargets target)
    {
        CallRPC("UpdatePlayerData", target, id, data);
    }

    #region RPC_METHODS

    /// <summary>
    /// Does nothing when no photonView is attached. Photon calls the handler by name, so the
    /// parameters must match its signature in order and type.
    /// </summary>
    protected virtual void CallRPC(string rpcCommand, PhotonTargets target, params object[] parameters)
    {
        if (photonView != null)
        {
            photonView.RPC(rpcCommand, target, parameters);
        }
    }

    [PunRPC]
    protected virtual void Joined()
    {
        PlayerController = GetComponent<CFPTPlayerController>();
        if(PlayerController != null)
        {
            PlayerController.Joined();
            IsJoined = true;
            // Once the room holds its maximum number of players, the master stops the matchmaker's
            // coroutines.
            if (PhotonNetwork.isMasterClient && PhotonNetwork.room != null && PhotonNetwork.room.PlayerCount >= PhotonNetwork.room.MaxPlayers)
            {
                CFPTGameMatchmaker matchmaker = FindObjectOfType<CFPTGameMatchmaker>();
                if (matchmaker != null)
                {
                    matchmaker.StopCoroutines();
                }
            }
        }
    }

    [PunRPC]
    protected virtual void Disconnected()
    {
        if(PlayerController == null)
        {
            PlayerController = GetComponent<CFPTPlayerController>();
        }
        if (PlayerController != null)
        {
            // PlayerController comes from this same object, so this destroys this GameObject, this
            // component included.
            Destroy(PlayerController.gameObject);
            PlayerController = null;
        }
    }

    [PunRPC]
    protected virtual void GameStarted(int timeStamp)
    {
        // The master is the source of the clock, so only the other clients adjust their time.
        if (!PhotonNetwork.isMasterClient)
        {
            // Example: the command is stamped at 10000 ms and arrives when ServerTimestamp reads
            // 10150, so timeOffset is 0.15 s and is passed to ChangeCurrentTime.
            float timeOffset = (float)(PhotonNetwork.ServerTimestamp - timeStamp) / 1000f;
            Singleton<CFPTGameTimeManagerImpl>.Instance.Init(false);
            Singleton<CFPTGameTimeManagerImpl>.Instance.ChangeCurrentTime(timeOffset);
            Singleton<CFPTGameTimeManagerImpl>.Instance.StartActions();
        }

        if (PlayerController == null)
        {
            PlayerController = GetComponent<CFPTPlayerController>();
        }

        if (PlayerController != null)
        {
            PlayerController.Init(true);
        }
    }

    [PunRPC]
    protected virtual void GameFinished(PlayerControllerId playerDead)
    {
        if (PlayerController == null)
        {
            PlayerController = GetComponent<CFPTPlayerController>();
        }

        Debug.LogWarning("[CFPTNetworkPlayerController] GameFinished: " + playerDead);

        // Closing the room stops new players from joining a match that has ended.
        if(PhotonNetwork.room != null)
        {
            PhotonNetwork.room.IsOpen = false;
        }
        if (PlayerController != null)
        {
            // Every client receives the same id. The local controller with that id dies, and any
            // other controller wins.
            if (playerDead == PlayerController.Id)
            {
                PlayerController.Die();
            }
            else
            {
                PlayerController.Win();
            }
        }
    }

    [PunRPC]
    protected virtual void GameWon()
    {
        if (PlayerController == null)
        {
            PlayerController = GetComponent<CFPTPlayerController>();
        }
        if (PlayerController != null)
        {
            PlayerController.Win();
        }
    }

    [PunRPC]
    protected virtual void GameLost()
    {
        if (PlayerController == null)
        {
            PlayerController = GetComponent<CFPTPlayerController>();
        }
        if (PlayerController != null)
        {
            PlayerController.Die();
        }
    }

    [PunRPC]
    protected virtual void PlayCard(string cardId, int timeStamp)
    {
        // The delay is computed as in GameStarted. isMine then chooses PlayCard for the owner's
        // copy and PlayOutsideCard for the remote copy.
        float timeOffset = (float)(PhotonNetwork.ServerTimestamp - timeStamp) / 1000f;
        if (PlayerController == null)
        {
            PlayerController = GetComponent<CFPTPlayerController>();
        }
        Debug.Log("[CFPTNetworkPlayerController] PlayCard: " + cardId + " -- " + PlayerController.Id);
        if (PlayerController != null)
        {
            if (photonView.isMine)
            {
                PlayerController.PlayCard(cardId, timeOffset);
            }
            else
            {
                PlayerController.PlayOutsideCard(cardId, timeOffset);
            }
        }
    }

    [PunRPC]
    protected virtual void DiscardCard(string cardId)
    {
        if (PlayerController == null)
        {
            PlayerController = GetComponent<CFPTPlayerController>();
        }
        if (PlayerController != null)
        {
            if (photonView.isMine)
            {
                // The second argument is false for the owner's copy and true for the remote copy.
                PlayerController.DiscardCard(cardId, false);
            }
            else
            {
                PlayerController.DiscardCard(cardId, true);
            }
        }
    }

    /// <summary>
    /// Only the controller whose id equals the given id rewrites its CurrentData in place; every
    /// other copy ignores the command.
    /// </summary>
    [PunRPC]
    protected virtual void UpdatePlayerData(PlayerControllerId id, string data)
    {
        //IF THE RPC COMMAND IS IN THIS CLIENT UPDATE TARGET PLAYER
        if(PlayerController.Id == id)
        {
            //UPDATE CLIENT DATA
            CFPTPlayerControllerConfigData.DeserializeFrom(PlayerController.Data.CurrentData, data);
        }
    }

    /// <summary>
    /// Called by Photon for an observed view. The owner writes one serialized string and the others
    /// read one string back into CurrentData, so the writes and reads must stay matched one-to-one.
    /// </summary>
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (PlayerController == null)
        {
            PlayerController = GetComponent<CFPTPlayerController>();
        }
        if(PlayerController != null)
        {
            if (stream.isWriting)
            {
                stream.SendNext(CFPTPlayerControllerConfigData.Serialize(PlayerController.Data.CurrentData));
            }
            else
            {
                CFPTPlayerControllerConfigData.DeserializeFrom(PlayerController.Data.CurrentData, (string)stream.ReceiveNext());
            }
        }
    }
    #endregion

    #region PROTECTED_METHODS

    /// <summary>
    /// Subscribed in OnEnable and removed in OnDisable. Only the master broadcasts, so GameStarted
    /// is sent once per start and not once per client.
    /// </summary>
    protected void CFPTMPGameMode_OnGameModeStarted(GameMode currentGameMode)
    {
        if (PhotonNetwork.isMasterClient)
        {
            GameStartedRPC(PhotonTargets.AllViaServer);
        }
    }

    #endregion
}
