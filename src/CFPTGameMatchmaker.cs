/*
 * Handles Photon matchmaking for a two-player match: connect, then either join a random room whose
 * level property is within one of the player's level or create such a room. Failed joins are
 * counted and retried after a delay, and once the randomised attempt limit is passed the client
 * creates its own room. When a room is joined, every coroutine is stopped, the player's networked
 * controller is instantiated, and the master client starts polling for an opponent. If no opponent
 * arrives within the randomised wait, the master closes and leaves the room and raises
 * OnCancelMatchmaking with true.
 */
using System.Collections;
using UnityEngine;
using Photon;

public class CFPTGameMatchmaker : PunBehaviour
{
    /// <summary>
    /// Room property key written by CreateRoom and compared by the SQL filter built in JoinRoom.
    /// </summary>
    public const string ROOM_PROP_LEVEL = "C0";
    public const string SQLFILTER_FORMAT = "{0} BETWEEN {1} AND {2}";

    /// <summary>
    /// Raised by CancelMatchmaking after disconnecting; the flag is true when the wait for an
    /// opponent ran out.
    /// </summary>
    public static event System.Action<bool> OnCancelMatchmaking;


    /// <summary>
    /// Failed joins since the last Connect; compared with MaxJoinAttempsBeforeCreateRoom.
    /// </summary>
    protected int joinAttempts = 0;
    public int MaxJoinAttempsBeforeCreateRoom = 3;

    /// <summary>
    /// Seconds already spent waiting for an opponent; only Connect resets it.
    /// </summary>
    protected float currentWaitForPlayerTime = 0f;
    public float MaxWaitForPlayersTime = 30f;

    public float TimeBetweenJoinAttemps = 2.0f;
    public float TimeBetweenRoomsChecks = 3.0f;


    /// <summary>
    /// Resets the counters, randomises the limits, then connects; the OnConnectedToMaster callback
    /// continues the flow.
    /// </summary>
    public void Connect()
    {
        joinAttempts = 0;
        currentWaitForPlayerTime = 0f;

        // Overwrites the inspector value with the configured wait before it is randomised below.
        MaxWaitForPlayersTime = CFPTConfigManager.Instance.ConfigData.WaitForOtherPlayersTime;
        // Each call starts from the field's current value, so a second Connect begins from an
        // already randomised number. Example with 3: FloorToInt(3 / 2) = 1, and the integer Range
        // excludes its max, giving 1 to 8 attempts.
        MaxJoinAttempsBeforeCreateRoom = UnityEngine.Random.Range(Mathf.FloorToInt(MaxJoinAttempsBeforeCreateRoom / 2), MaxJoinAttempsBeforeCreateRoom * 3);
        // Float Range includes both ends, so 3 s becomes somewhere between 1.5 s and 4.5 s.
        TimeBetweenRoomsChecks = UnityEngine.Random.Range(TimeBetweenRoomsChecks / 2f, TimeBetweenRoomsChecks * 1.5f);
        // Example: a configured 30 s becomes between 15 s and 45 s.
        MaxWaitForPlayersTime = UnityEngine.Random.Range(MaxWaitForPlayersTime / 2f, MaxWaitForPlayersTime * 1.5f);

        CFPTGameManager.Instance.Init(true);

        PhotonNetwork.ConnectUsingSettings("0.1");

        PhotonNetwork.sendRate = 6;
        PhotonNetwork.sendRateOnSerialize = 6;
    }


    public override void OnJoinedLobby()
    {
    }

    public override void OnConnectedToMaster()
    {
        // Player properties are sent before any room is joined or created.
        CFPTPlayerManager.Instance.Init(false);
        PhotonNetwork.SetPlayerCustomProperties(CFPTPlayerManager.Instance.GetCustomProperties());

        if (PhotonNetwork.countOfRooms == 0)
        {
            // No rooms, just create one.
            CreateRoom();
        }
        else
        {
            // Join
            JoinRoom();
        }
    }

    /// <summary>
    /// Example with a limit of 3: failures 1 to 3 retry after TimeBetweenJoinAttemps, and the 4th
    /// failure creates a room.
    /// </summary>
    public void OnPhotonRandomJoinFailed()
    {
        Debug.Log("[" + GetType().Name + "] Join Failed");
        joinAttempts++;

        if (joinAttempts <= MaxJoinAttempsBeforeCreateRoom)
        {
            StartCoroutine(JoinWithDelay());
        }
        else
        {
            CreateRoom();
        }
    }

    public void OnPhotonJoinRoomFailed()
    {
        Debug.Log("[" + GetType().Name + "] Failed to join Room");
        // A failed direct join uses the same counter and retry path as a failed random join.
        OnPhotonRandomJoinFailed();
    }

    public override void OnConnectionFail(DisconnectCause cause)
    {
        // Losing the connection counts as a loss for the local player.
        CFPTPlayerController playerController = CFPTGameManager.Instance.CurrentGameMode.GetUserPlayerController();

        if (playerController != null)
        {
            Debug.LogError("LOOOOOOSE by OnConnectionFail");
            playerController.Die();
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        CFPTPlayerController playerController = CFPTGameManager.Instance.CurrentGameMode != null ? CFPTGameManager.Instance.CurrentGameMode.GetUserPlayerController() : null;

        // Reacts only while a game is running; a disconnect after the game has finished changes
        // nothing.
        if (playerController != null && CFPTGameManager.Instance.CurrentGameMode != null && !CFPTGameManager.Instance.CurrentGameMode.IsGameFinished)
        {
            if (player.IsLocal)
            {
                Debug.LogError("LOOOOSE");
                playerController.Die();
            }
            else
            {
                Debug.LogError("WIIIIN");
                playerController.Win();
            }
        }
    }


    protected virtual void JoinRoom()
    {
        Debug.Log("[" + GetType().Name + "] Trying to join room. Attempt: " + joinAttempts);

        // Example: level 5 gives the filter "C0 BETWEEN 4 AND 6".
        int playerLevelFilter = CFPTPlayerManager.Instance.Player.Level;
        string sqlLobbyFilter = string.Format(SQLFILTER_FORMAT, ROOM_PROP_LEVEL, playerLevelFilter - 1, playerLevelFilter + 1);

        // Expects rooms with a maximum of 2 players.
        PhotonNetwork.JoinRandomRoom(null, 2, MatchmakingMode.RandomMatching, TypedLobby.Default, sqlLobbyFilter);
    }

    protected virtual void CreateRoom()
    {
        Debug.Log("[" + GetType().Name + "] Creating Room");

        // CleanupCacheOnLeave = false keeps a leaving player's networked objects in the room.
        RoomOptions options = new RoomOptions() { MaxPlayers = 2, IsOpen = true, CleanupCacheOnLeave = false };
        options.CustomRoomProperties = new ExitGames.Client.Photon.Hashtable
            {
                { ROOM_PROP_LEVEL, CFPTPlayerManager.Instance.Player.Level }
            };
        // A null room name lets the server assign one.
        PhotonNetwork.CreateRoom(null, options, new TypedLobby(null, LobbyType.SqlLobby), null);
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("[" + GetType().Name + "] Joined Room");
        // Cancels any pending JoinWithDelay retry, so no further join is attempted after joining.
        StopAllCoroutines();

        if (PhotonNetwork.isMasterClient)
        {
            // Only the master client waits for an opponent, and only it can abandon the room.
            StartCoroutine(WaitForOtherPlayers());
        }

        // Instantiate Controller
        string controllerPrefabName = PhotonNetwork.isMasterClient ? "CFPTPlayer1Controller" : "CFPTPlayer2Controller";
        // The master client (usually the room creator) gets the Player1 prefab. The player's JSON
        // is passed as instantiation data, which the Joined RPC reads back.
        GameObject playerControllerObject = PhotonNetwork.Instantiate(controllerPrefabName, Vector3.zero, Quaternion.identity, 0, new object[] { JsonUtility.ToJson(CFPTPlayerManager.Instance.Player) });

        if (PhotonNetwork.room != null && PhotonNetwork.room.PlayerCount >= 2)
        {
            // Closes a full room so no third player can be matched into it.
            PhotonNetwork.room.IsOpen = false;
        }

        CFPTNetworkPlayerController networkController = playerControllerObject.GetComponent<CFPTNetworkPlayerController>();
        networkController.JoinedRPC(PhotonTargets.All);
    }


    protected IEnumerator JoinWithDelay()
    {
        yield return new WaitForSeconds(TimeBetweenJoinAttemps);

        JoinRoom();
        yield return null;
    }

    protected IEnumerator WaitForOtherPlayers()
    {
        Debug.Log("[" + GetType().Name + "] Waiting for other players");

        bool found = false;
        // Time is added only on checks that fail. Example: a 30 s limit with 3 s checks allows 10
        // checks, so about 30 s.
        while (currentWaitForPlayerTime < MaxWaitForPlayersTime && !found)
        {
            yield return new WaitForSeconds(TimeBetweenRoomsChecks);
            if (PhotonNetwork.room != null && PhotonNetwork.room.PlayerCount >= PhotonNetwork.room.MaxPlayers)
            {
                found = true;
            }
            else
            {
                Debug.Log("[" + GetType().Name + "] Checking Rooms");
                currentWaitForPlayerTime += TimeBetweenRoomsChecks;
            }
        }

        if (!found)
        {
            Debug.Log("[" + GetType().Name + "] Leaving Room");
            if (PhotonNetwork.room != null && PhotonNetwork.room.IsOpen)
            {
                // Closed before leaving so no one joins a room that is being abandoned.
                PhotonNetwork.room.IsOpen = false;
            }

            PhotonNetwork.LeaveRoom(true);
            Debug.Log("[" + GetType().Name + "] Going to Main Menu");
            // true asks listeners to switch to the single-player path.
            CancelMatchmaking(true);
        }

        yield return null;
    }

    /// <summary>
    /// Disconnects first and then notifies listeners; a listener may be absent, so the event is
    /// null-checked.
    /// </summary>
    public void CancelMatchmaking(bool goToSingle = false)
    {
        PhotonNetwork.Disconnect();
        if (OnCancelMatchmaking != null)
        {
            OnCancelMatchmaking(goToSingle);
        }
    }

    /// <summary>
    /// Public entry point that lets other code cancel pending join retries and the opponent wait.
    /// </summary>
    public void StopCoroutines()
    {
        StopAllCoroutines();
    }
}
