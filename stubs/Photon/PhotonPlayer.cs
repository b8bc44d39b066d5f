// Stand-in for Photon PUN classic's PhotonPlayer: a player of a room. The only one in this process
// is the local client, which keeps its custom properties across rooms.
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    readonly bool local;
    readonly Hashtable customProperties = new Hashtable();

    /// <summary>The player's number in its room (given on joining), -1 while in no room.</summary>
    internal int actorNumber = -1;

    internal PhotonPlayer(bool isLocal)
    {
        local = isLocal;
    }

    public bool IsLocal
    {
        get { return local; }
    }

    /// <summary>The player's custom properties (PhotonNetwork.SetPlayerCustomProperties).</summary>
    public Hashtable CustomProperties
    {
        get { return customProperties; }
    }

    public override string ToString()
    {
        return "#" + actorNumber + (local ? " (local)" : "");
    }
}
