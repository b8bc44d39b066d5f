/*
 * Connects to Photon and places the player in a two-player room. After connecting, or on entering
 * a lobby, it tries to join a random room, and it creates an open room when no random room can be
 * joined. On joining, it spawns a prefab chosen by whether this client is master and announces
 * Joined to all clients.
 */
using Photon;
using UnityEngine;

public class CFPTRandomMatchmaker : PunBehaviour
{
    public void Connect()
    {
        Singleton<CFPTGameManagerImpl>.Instance.Init(true);
        PhotonNetwork.ConnectUsingSettings("0.1");
        // Both rates are set to 6 per second: one applies to general sends, the other to
        // serialization of observed views.
        PhotonNetwork.sendRate = 6;
        PhotonNetwork.sendRateOnSerialize = 6;
    }

    public override void OnJoinedLobby()
    {
        Debug.Log("JoinRandom");
        PhotonNetwork.JoinRandomRoom();
    }

    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    public void OnPhotonRandomJoinFailed()
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = 2;
        roomOptions.IsOpen = true;
        roomOptions.CleanupCacheOnLeave = true;
        // A null name gives the room no fixed name. CleanupCacheOnLeave clears a leaving player's
        // cached network objects and RPCs.
        PhotonNetwork.CreateRoom(null, roomOptions, TypedLobby.Default);
    }

    public override void OnJoinedRoom()
    {
        // Whoever creates the room is master and gets the Player1 prefab; the player who joins
        // gets Player2.
        string controllerPrefab = PhotonNetwork.isMasterClient ? "CFPTPlayer1Controller" : "CFPTPlayer2Controller";
        GameObject playerControllerObject = PhotonNetwork.Instantiate(controllerPrefab, Vector3.zero, Quaternion.identity, 0);
        CFPTNetworkPlayerController networkController = playerControllerObject.GetComponent<CFPTNetworkPlayerController>();
        //Joined
        networkController.JoinedRPC(PhotonTargets.All);
    }
}
