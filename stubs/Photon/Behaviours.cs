// Stand-in for Photon PUN classic's Photon.MonoBehaviour and Photon.PunBehaviour: the bases of
// networked scripts. Photon.MonoBehaviour gives the object's PhotonView; PunBehaviour declares the
// callbacks the game overrides, which PhotonNetwork delivers by message to the loaded scenes.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        /// <summary>The PhotonView on this GameObject, or null when it has none.</summary>
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }

    public class PunBehaviour : MonoBehaviour
    {
        /// <summary>The client reached the master server (sent after connecting and after leaving a room).</summary>
        public virtual void OnConnectedToMaster()
        {
        }

        /// <summary>
        /// The client joined the lobby. Never sent here: no caller joins a lobby and the settings
        /// do not join one on connecting (CFPTGameMatchmaker does its work in OnConnectedToMaster).
        /// </summary>
        public virtual void OnJoinedLobby()
        {
        }

        /// <summary>The local client entered a room, as its creator or by a join.</summary>
        public virtual void OnJoinedRoom()
        {
        }

        /// <summary>
        /// Another player left the room. Never sent here: the process holds one client, so no
        /// other player is ever in a room.
        /// </summary>
        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
        }

        /// <summary>
        /// An established connection was lost. Never sent here: the rooms live in this process,
        /// so the connection only ends by Disconnect (OnDisconnectedFromPhoton).
        /// </summary>
        public virtual void OnConnectionFail(DisconnectCause cause)
        {
        }
    }
}
