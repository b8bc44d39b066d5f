using UnityEngine;

public class Demo2DJumpAndRun : MonoBehaviour
{
    // In JumpAndRun (and other scene based games), we usually want a number of items to start out in the scene.
    // The master client is responsible for creating these and the changes to objects will be synced automatically.
    void OnJoinedRoom()
    {
        // Only the master client spawns the boxes; if every client did, each box would exist once
        // per player.
        if (PhotonNetwork.isMasterClient == false)
        {
            return;
        }

        // Two stacks of three boxes at x = -4.5 and x = 4.5, one unit apart from y = 3.5 to 5.5.
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 5.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 4.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(-4.5f, 3.5f, 0), Quaternion.identity, 0, null);

        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 5.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 4.5f, 0), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject("Physics Box", new Vector3(4.5f, 3.5f, 0), Quaternion.identity, 0, null);
    }
}
