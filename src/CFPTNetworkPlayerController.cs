/*
 * Syncs one player controller over Photon. The RPC wrappers send messages through this object's
 * PhotonView, and the [PunRPC] handlers apply them on every client to the CFPTPlayerController on
 * the same GameObject. The Joined handler loads the player's JSON from the instantiation data and
 * sets IsJoined. The master client then sends this controller's data every maxUpdateTime seconds,
 * and when the game mode starts the master sends GameStarted through every view.
 */
using UnityEngine;

using Photon;

public class CFPTNetworkPlayerController : Photon.MonoBehaviour
{
    /// <summary>
    /// Seconds since the last periodic data send; counted only on the master client.
    /// </summary>
    protected float currentUpdateTime = 0.0f;
    /// <summary>
    /// Found lazily with GetComponent by whichever handler runs first.
    /// </summary>
    private CFPTPlayerController PlayerController;
    public float maxUpdateTime = 2.0f;

    public bool IsJoined { get; protected set; }


    /// <summary>
    /// Subscribes to a static event, so removing the handler in OnDisable keeps disabled or
    /// destroyed instances from receiving it.
    /// </summary>
    protected void OnEnable()
    {
        GameMode.OnGameModeStarted += CFPTMPGameMode_OnGameModeStarted;
    }

    protected void OnDisable()
    {
        GameMode.OnGameModeStarted -= CFPTMPGameMode_OnGameModeStarted;
    }


    protected void Update()
    {
        // Runs only on the master client, after Joined, once the mode has started and at least two
        // controllers exist.
        if (IsJoined && PhotonNetwork.isMasterClient && CFPTGameManager.Instance.CurrentGameMode.IsStarted && CFPTGameManager.Instance.CurrentGameMode.PlayerControllers != null && CFPTGameManager.Instance.CurrentGameMode.PlayerControllers.Count >= 2)
        {
            if (currentUpdateTime < maxUpdateTime)
            {
                currentUpdateTime += Time.deltaTime;
            }
            else
            {
                // The timer resets on the frame that reaches the limit, so sends come slightly
                // more than 2 s apart at the default setting.
                currentUpdateTime = 0.0f;
                // Send all players data
                if (PlayerController.IsInitialized)
                {
                    UpdatePlayerDataRPC(PlayerController.Id, CFPTPlayerControllerConfigData.Serialize(PlayerController.Data.CurrentData), PhotonTargets.AllViaServer);
                }
            }
        }
    }


    public virtual void JoinedRPC(PhotonTargets target)
    {
        CallRPC("Joined", target);
    }

    public virtual void GameStartedRPC(PhotonTargets target)
    {
        // The server timestamp lets receivers work out how late the message arrived.
        CallRPC("GameStarted", target, PhotonNetwork.ServerTimestamp);
    }


    public virtual void GameFinishedRPC(PhotonTargets target, PlayerControllerId playerDead)
    {
        CallRPC("GameFinished", target, playerDead);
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

    /// <summary>
    /// Without a PhotonView the call does nothing and raises no error.
    /// </summary>
    protected virtual void CallRPC(string rpcCommand, PhotonTargets target, params object[] parameters)
    {
        if (photonView != null)
        {
            photonView.RPC(rpcCommand, target, parameters);
        }
    }


    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (PlayerController == null)
        {
            PlayerController = GetComponent<CFPTPlayerController>();
        }

        if (PlayerController != null)
        {
            if (stream.isWriting)
            {
                // The owner writes its current data as a string, and every other client overwrites
                // its copy with that string.
                stream.SendNext(CFPTPlayerControllerConfigData.Serialize(PlayerController.Data.CurrentData));
            }
            else
            {
                CFPTPlayerControllerConfigData.DeserializeFrom(PlayerController.Data.CurrentData, (string)stream.ReceiveNext());
            }
        }
    }



    [PunRPC]
    protected virtual void Joined()
    {
        PlayerController = GetComponent<CFPTPlayerController>();

        if (PlayerController != null)
        {
            // Set Loaded Data
            string jsonData = photonView.instantiationData[0].ToString();
            PlayerController.LoadFromPlayerDataJson(jsonData);

            PlayerController.Joined();
            // Allows the periodic data sync in Update.
            IsJoined = true;
        }
    }


    [PunRPC]
    protected virtual void Disconnected()
    {
        Debug.LogError("[" + GetType().Name + "] Disconnected.");
    }


    [PunRPC]
    protected virtual void GameStarted(int timeStamp)
    {
        Debug.LogError("[" + GetType().Name + "] GameStarted. " + timeStamp + " -- " + PhotonNetwork.isMasterClient);

        // Milliseconds to seconds. Example: sent at 10000 and received at 10250 gives 0.25 s,
        // which moves the game clock forward to catch up.
        float gameTimeToChange = (PhotonNetwork.ServerTimestamp - timeStamp) / 1000f;

        CFPTGameTimeManager.Instance.Init(false);
        CFPTGameTimeManager.Instance.ChangeCurrentTime(gameTimeToChange);
        CFPTGameTimeManager.Instance.StartActions();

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

        if (PhotonNetwork.room != null)
        {
            PhotonNetwork.room.IsOpen = false;
        }

        if (PlayerController != null)
        {
            // Every client runs this on both players' objects, so the dead player's controller
            // dies and the other one wins everywhere.
            if (PlayerController.Id == playerDead)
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
    protected virtual void PlayCard(string cardId, int timeStamp)
    {
        // Seconds between sending and receiving, passed on so the card play can allow for the
        // delay.
        float currentTimeDelay = (PhotonNetwork.ServerTimestamp - timeStamp) / 1000f;

        if (PlayerController == null)
        {
            PlayerController = GetComponent<CFPTPlayerController>();
        }

        Debug.Log("[CFPTNetworkPlayerController] PlayCard: " + cardId + " -- " + PlayerController.Id);

        if (PlayerController != null)
        {
            // The owner's client plays the card as its own card; the other client gets the remote
            // variant.
            if (photonView.isMine)
            {
                PlayerController.PlayCard(cardId, currentTimeDelay);
            }
            else
            {
                PlayerController.PlayOutsideCard(cardId, currentTimeDelay);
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
                PlayerController.DiscardCard(cardId, false);
            }
            else
            {
                // true marks the discard as coming from the remote copy.
                PlayerController.DiscardCard(cardId, true);
            }
        }
    }



    [PunRPC]
    protected virtual void UpdatePlayerData(PlayerControllerId id, string data)
    {
        // Applied only when the id matches this object's own controller.
        if (PlayerController.Id == id)
        {
            CFPTPlayerControllerConfigData.DeserializeFrom(PlayerController.Data.CurrentData, data);
        }
    }

    protected void CFPTMPGameMode_OnGameModeStarted(GameMode currentGameMode)
    {
        // Each network controller on the master sends its own GameStarted, so every player object
        // gets one on every client.
        if (PhotonNetwork.isMasterClient)
        {
            GameStartedRPC(PhotonTargets.AllViaServer);
        }
    }
}
