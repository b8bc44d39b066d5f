// Stand-in for Photon PUN classic's rooms and lobbies: Room, RoomOptions, TypedLobby, LobbyType and
// MatchmakingMode. Rooms live in this process (PhotonNetwork keeps them).
using System.Collections.Generic;
using ExitGames.Client.Photon;

public enum MatchmakingMode
{
    RandomMatching
}

public enum LobbyType
{
    Default,
    SqlLobby
}

public class TypedLobby
{
    /// <summary>The lobby clients are in unless they name another.</summary>
    public static readonly TypedLobby Default = new TypedLobby(null, LobbyType.Default);

    internal readonly string name;
    internal readonly LobbyType type;

    public TypedLobby(string name, LobbyType type)
    {
        this.name = name;
        this.type = type;
    }

    /// <summary>A lobby with no name is the default lobby, whatever its type.</summary>
    internal bool IsDefault
    {
        get { return string.IsNullOrEmpty(name); }
    }

    internal bool SameAs(TypedLobby other)
    {
        return IsDefault ? other.IsDefault : !other.IsDefault && name == other.name && type == other.type;
    }
}

public class RoomOptions
{
    /// <summary>Seats in the room; 0 leaves it unlimited.</summary>
    public byte MaxPlayers;
    /// <summary>Properties the room is created with (and matched on by JoinRandomRoom).</summary>
    public Hashtable CustomRoomProperties;

    public RoomOptions()
    {
        IsOpen = true;
        CleanupCacheOnLeave = true;
    }

    /// <summary>Whether others may join.</summary>
    public bool IsOpen { get; set; }

    /// <summary>
    /// Whether a leaving player's objects and buffered RPCs are removed for those who stay. Kept
    /// with the room; it changes nothing here, where nobody stays after the one client leaves.
    /// </summary>
    public bool CleanupCacheOnLeave { get; set; }
}

public class Room
{
    internal readonly string name;
    internal readonly TypedLobby lobby;
    internal readonly Hashtable customProperties = new Hashtable();
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly bool cleanupCacheOnLeave;
    internal PhotonPlayer masterClient;
    internal int lastActorNumber;
    readonly int maxPlayers;
    bool open;

    internal Room(string name, RoomOptions options, TypedLobby lobby)
    {
        this.name = name;
        this.lobby = lobby;
        maxPlayers = options.MaxPlayers;
        open = options.IsOpen;
        cleanupCacheOnLeave = options.CleanupCacheOnLeave;
        if (options.CustomRoomProperties != null)
        {
            foreach (KeyValuePair<object, object> property in options.CustomRoomProperties)
            {
                if (property.Key is string && property.Value != null)
                {
                    customProperties[property.Key] = property.Value;
                }
            }
        }
    }

    /// <summary>Players in the room now, the local one included.</summary>
    public int PlayerCount
    {
        get { return players.Count; }
    }

    /// <summary>Seats in the room as created; 0 means no limit.</summary>
    public int MaxPlayers
    {
        get { return maxPlayers; }
    }

    /// <summary>Whether others may join. Only the master client of this room changes it.</summary>
    public bool IsOpen
    {
        get { return open; }
        set
        {
            if (PhotonNetwork.room != this)
            {
                UnityEngine.Debug.LogWarning("Room.IsOpen not set: the client is not in room " + name + ".");
                return;
            }
            if (masterClient == null || !masterClient.IsLocal)
            {
                UnityEngine.Debug.LogWarning("Room.IsOpen not set: only the master client changes it.");
                return;
            }
            open = value;
        }
    }

    internal bool HasSeat
    {
        get { return maxPlayers == 0 || players.Count < maxPlayers; }
    }

    public override string ToString()
    {
        return "Room '" + name + "' " + players.Count + "/" + maxPlayers + (open ? " open" : " closed");
    }
}
