// Stand-in for ExitGames.Client.Photon.Hashtable, the table Photon carries custom player and room
// properties in: a plain dictionary of object keys and values (Add, ContainsKey, the indexer and
// collection initializers are what the game uses).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
    }
}
