// Stand-in for Photon PUN classic's PhotonNetwork: the client's connection, matchmaking, rooms,
// player properties and networked Instantiate. The Photon cloud is the game's server and is not
// rebuilt: as in PUN's offline play, everything happens in this process, which holds one client.
// Connecting reaches the master server at once, rooms are those made here (so a random join finds
// none: the only client is on the master server, in no room), and the creator of a room is its
// master client with no other player. Callbacks are not made inside the call that causes them:
// like PUN's answers from the server, they arrive at the end of the next frame (Engine.NextFrame)
// and are sent as messages to every object of the loaded scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.StandIn;

public static class PhotonNetwork
{
    enum ClientState
    {
        Disconnected,
        ConnectingToMaster,
        ConnectedToMaster,
        Joining,
        Joined,
        ReturningToMaster,
        Disconnecting
    }

    static ClientState state;
    /// <summary>Counts state changes, so that a queued answer finds out it has been overtaken.</summary>
    static int step;
    static PhotonPlayer localPlayer;
    static Room currentRoom;
    static readonly List<Room> rooms = new List<Room>();
    /// <summary>What PhotonNetwork made in the current room; destroyed when the client leaves it.</summary>
    static readonly List<GameObject> instantiated = new List<GameObject>();
    static int lastViewID;

    static PhotonNetwork()
    {
        Forget();
        Engine.AfterReset += Forget;
    }

    /// <summary>A fresh client, as after starting the player (Engine.Reset).</summary>
    static void Forget()
    {
        state = ClientState.Disconnected;
        step++;
        localPlayer = new PhotonPlayer(true);
        currentRoom = null;
        rooms.Clear();
        instantiated.Clear();
        lastViewID = 0;
        sendRate = 20;
        sendRateOnSerialize = 10;
    }

    /// <summary>How many times a second the client sends its messages (a setting: nothing is sent over a network here).</summary>
    public static int sendRate { get; set; }

    /// <summary>
    /// How many times a second OnPhotonSerializeView runs for observed views. PUN runs it only while
    /// other players are in the room, which never happens with this process's single client.
    /// </summary>
    public static int sendRateOnSerialize { get; set; }

    /// <summary>True in a room whose master client is this client (it created it or joined it first).</summary>
    public static bool isMasterClient
    {
        get { return state == ClientState.Joined && currentRoom.masterClient == localPlayer; }
    }

    /// <summary>The room the client is in, or null.</summary>
    public static Room room
    {
        get { return state == ClientState.Joined ? currentRoom : null; }
    }

    /// <summary>The players of the current room but the local one (none outside a room).</summary>
    public static PhotonPlayer[] otherPlayers
    {
        get { return room == null ? new PhotonPlayer[0] : currentRoom.players.Where(p => !p.IsLocal).ToArray(); }
    }

    /// <summary>The rooms that exist now: those of this process.</summary>
    public static int countOfRooms
    {
        get { return rooms.Count; }
    }

    /// <summary>
    /// The server's clock in milliseconds. The server is this process, whose clock is the
    /// engine's unscaled time (Time.realtimeSinceStartup), driven by the host's frames.
    /// </summary>
    public static int ServerTimestamp
    {
        get { return (int)(Time.realtimeSinceStartup * 1000f); }
    }

    /// <summary>
    /// Connects to the master server; OnConnectedToMaster follows. The game's settings join no
    /// lobby on connecting, so OnJoinedLobby does not follow. gameVersion separates clients of
    /// different versions, which cannot meet here anyway.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != ClientState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed: the client connects only while disconnected. State: " + state);
            return false;
        }
        int at = Enter(ClientState.ConnectingToMaster);
        Later(() =>
        {
            if (step == at)
            {
                Enter(ClientState.ConnectedToMaster);
                Broadcast("OnConnectedToMaster", null);
            }
        });
        return true;
    }

    /// <summary>Merges properties into the local player's custom properties; a key set to null is removed, a null table clears them all.</summary>
    public static void SetPlayerCustomProperties(Hashtable customProperties)
    {
        Hashtable properties = localPlayer.CustomProperties;
        if (customProperties == null)
        {
            properties.Clear();
            return;
        }
        foreach (KeyValuePair<object, object> property in customProperties)
        {
            if (!(property.Key is string))
            {
                continue;
            }
            if (property.Value == null)
            {
                properties.Remove(property.Key);
            }
            else
            {
                properties[property.Key] = property.Value;
            }
        }
    }

    public static bool JoinRandomRoom()
    {
        return JoinRandomRoom(null, 0, MatchmakingMode.RandomMatching, null, null);
    }

    /// <summary>
    /// Joins an open room with a free seat in the lobby, with expectedMaxPlayers seats (0: any)
    /// and the expected properties; OnJoinedRoom follows, or OnPhotonRandomJoinFailed with
    /// (error code, message) when there is none. A search is made from the master server, in no
    /// room, so with the one client of this process no room exists to be found. The SQL filter
    /// is not evaluated: it could only narrow that empty choice.
    /// </summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter)
    {
        if (state != ClientState.ConnectedToMaster)
        {
            Debug.LogError("JoinRandomRoom failed: the client must be on the master server and ready (wait for OnConnectedToMaster). State: " + state);
            return false;
        }
        TypedLobby lobby = typedLobby ?? TypedLobby.Default;
        int at = Enter(ClientState.Joining);
        Later(() =>
        {
            if (step != at)
            {
                return;
            }
            Room found = rooms.FirstOrDefault(r => r.IsOpen && r.HasSeat && r.lobby.SameAs(lobby)
                && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers)
                && HasProperties(r, expectedCustomRoomProperties));
            if (found == null)
            {
                Enter(ClientState.ConnectedToMaster);
                // 32760 is Photon's error code for "no random match found".
                Broadcast("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
                return;
            }
            JoinNow(found);
            Broadcast("OnJoinedRoom", null);
        });
        return true;
    }

    static bool HasProperties(Room room, Hashtable expected)
    {
        return expected == null || expected.All(p => room.customProperties.ContainsKey(p.Key) && Equals(room.customProperties[p.Key], p.Value));
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return CreateRoom(roomName, roomOptions, typedLobby, null);
    }

    /// <summary>
    /// Creates a room (named by the server when roomName is null) and enters it as its master
    /// client; OnCreatedRoom and OnJoinedRoom follow. A name cannot be taken: a client creating a
    /// room is in none, so no room exists. expectedUsers would keep seats for friends, who cannot
    /// come to this process.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby, string[] expectedUsers)
    {
        if (state != ClientState.ConnectedToMaster)
        {
            Debug.LogError("CreateRoom failed: the client must be on the master server and ready (wait for OnConnectedToMaster). State: " + state);
            return false;
        }
        RoomOptions options = roomOptions ?? new RoomOptions();
        TypedLobby lobby = typedLobby ?? TypedLobby.Default;
        string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
        int at = Enter(ClientState.Joining);
        Later(() =>
        {
            if (step != at)
            {
                return;
            }
            Room created = new Room(name, options, lobby);
            rooms.Add(created);
            JoinNow(created);
            Broadcast("OnCreatedRoom", null);
            Broadcast("OnJoinedRoom", null);
        });
        return true;
    }

    static void JoinNow(Room target)
    {
        currentRoom = target;
        target.lastActorNumber++;
        localPlayer.actorNumber = target.lastActorNumber;
        target.players.Add(localPlayer);
        if (target.masterClient == null)
        {
            target.masterClient = localPlayer;
        }
        Enter(ClientState.Joined);
    }

    /// <summary>
    /// Leaves the room: what PhotonNetwork made in it is destroyed, OnLeftRoom follows, then the
    /// client is back on the master server (OnConnectedToMaster). becomeInactive would keep the
    /// seat for a return if the room kept inactive players; its options keep none, so the room,
    /// left empty, closes.
    /// </summary>
    public static bool LeaveRoom(bool becomeInactive)
    {
        if (state != ClientState.Joined)
        {
            Debug.LogWarning("LeaveRoom() called while not in a room. State: " + state);
            return false;
        }
        LeaveNow();
        int at = Enter(ClientState.ReturningToMaster);
        Later(() =>
        {
            Broadcast("OnLeftRoom", null);
            Later(() =>
            {
                if (step == at)
                {
                    Enter(ClientState.ConnectedToMaster);
                    Broadcast("OnConnectedToMaster", null);
                }
            });
        });
        return true;
    }

    static void LeaveNow()
    {
        foreach (GameObject go in instantiated)
        {
            if (go != null)
            {
                UnityEngine.Object.Destroy(go);
            }
        }
        instantiated.Clear();
        currentRoom.players.Remove(localPlayer);
        if (currentRoom.masterClient == localPlayer)
        {
            currentRoom.masterClient = currentRoom.players.FirstOrDefault();
        }
        if (currentRoom.players.Count == 0)
        {
            rooms.Remove(currentRoom);
        }
        localPlayer.actorNumber = -1;
        currentRoom = null;
    }

    /// <summary>Disconnects, leaving the room first if in one (OnLeftRoom); OnDisconnectedFromPhoton follows.</summary>
    public static void Disconnect()
    {
        if (state == ClientState.Disconnected || state == ClientState.Disconnecting)
        {
            return;
        }
        bool wasInRoom = state == ClientState.Joined;
        if (wasInRoom)
        {
            LeaveNow();
        }
        int at = Enter(ClientState.Disconnecting);
        Later(() =>
        {
            if (wasInRoom)
            {
                Broadcast("OnLeftRoom", null);
            }
            if (step == at)
            {
                Enter(ClientState.Disconnected);
                Broadcast("OnDisconnectedFromPhoton", null);
            }
        });
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        return Instantiate(prefabName, position, rotation, group, null);
    }

    /// <summary>
    /// Creates the prefab Resources/prefabName, owned by the local player, with data as its
    /// views' instantiationData (set before their Awake). The other clients of a room would make
    /// their copy; there are none here. group (interest groups) does not matter in one process.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (state != ClientState.Joined)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". The client must be in a room. State: " + state);
            return null;
        }
        return Create(prefabName, position, rotation, localPlayer, data);
    }

    /// <summary>Like Instantiate, but the object belongs to the room (no owner); only the master client makes one.</summary>
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (!isMasterClient)
        {
            Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". The client is not the master client of a room.");
            return null;
        }
        return Create(prefabName, position, rotation, null, data);
    }

    static GameObject Create(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner, object[] data)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It is not in a Resources folder.");
            return null;
        }
        if (prefab.GetComponentsInChildren<PhotonView>(true).Length == 0)
        {
            Debug.LogError("PhotonNetwork.Instantiate() makes only objects with a PhotonView; prefab " + prefabName + " has none.");
            return null;
        }
        GameObject go = null;
        // Awake and OnEnable wait until Build returns, so the views know their data by then.
        Engine.Build(() =>
        {
            go = UnityEngine.Object.Instantiate(prefab, position, rotation);
            foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
            {
                view.viewID = ++lastViewID;
                view.owner = owner;
                view.data = data;
            }
        });
        instantiated.Add(go);
        return go;
    }

    static int Enter(ClientState next)
    {
        state = next;
        return ++step;
    }

    /// <summary>Runs an answer of the "server" at the end of the next frame, never inside the caller.</summary>
    internal static void Later(Action answer)
    {
        Engine.NextFrame(answer);
    }

    /// <summary>Sends a callback to every active object of the loaded scenes, as PUN does.</summary>
    static void Broadcast(string callback, object argument)
    {
        foreach (GameObject go in Engine.SceneObjects(false).ToArray())
        {
            if (go != null)
            {
                Messages.Send(go, callback, argument, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
