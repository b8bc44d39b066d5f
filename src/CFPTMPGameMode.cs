/*
 * Multiplayer game mode: shows only the local player's HUD, initialises only the controllers this
 * client owns, and lets only the master client announce a death to every client. Ownership comes
 * from each controller's PhotonView, and FinishActions disconnects from Photon after the base
 * cleanup.
 */
using UnityEngine;

public class CFPTMPGameMode : CFPTGameMode
{
    public CFPTMPHudController MPHudController;

    /// <summary>
    /// Uses the inspector reference when it is set and otherwise searches the scene once.
    /// </summary>
    protected override void LoadHudController()
    {
        if (MPHudController == null)
        {
            MPHudController = FindObjectOfType<CFPTMPHudController>();
        }
    }

    public override void InitHUD(bool forceInit)
    {
        if (MPHudController != null)
        {
            // The HUD needs the local player's id before Init so it can choose which panel to
            // show.
            PlayerControllerId playerId = GetLocalPlayerId();
            MPHudController.CurrentPlayerId = playerId;
            
            // Always initialises with true, whatever forceInit was.
            MPHudController.Init(true);
        }
    }


    protected override void InitPlayerControllers()
    {
        // Remote players' controllers are skipped here; each one initialises when its own
        // GameStarted RPC arrives.
        base.InitPlayerControllers();

        if (PlayerControllers != null && PlayerControllers.Count > 0)
        {
            // Just Init own player
            foreach (CFPTPlayerController controller in PlayerControllers.Values)
            {
                if (controller != null)
                {
                    CFPTNetworkPlayerController networkPlayerController = controller.GetComponent<CFPTNetworkPlayerController>();
                    if (networkPlayerController != null && networkPlayerController.photonView != null && networkPlayerController.photonView.isMine)
                    {
                        controller.Init(true);
                    }
                }
            }
        }
    }


    protected override void NotifyPlayerDead(CFPTPlayerController playerController)
    {
        Debug.LogWarning("[CFPTMPGameMode] NotifyPlayerDead " + playerController.Id);
        if (playerController != null)
        {
            CFPTNetworkPlayerController networkPlayerController = playerController.GetComponent<CFPTNetworkPlayerController>();
            // Only the master client reports a death, so exactly one GameFinished message is sent,
            // and it goes through the server to every client, sender included.
            if (networkPlayerController != null && networkPlayerController.photonView != null && PhotonNetwork.isMasterClient)
            {
                Debug.LogWarning("[CFPTMPGameMode] Sending GameFinishedRPC " + playerController.Id);
                networkPlayerController.GameFinishedRPC(PhotonTargets.AllViaServer, playerController.Id);
            }
        }
    }

    protected override void FinishActions()
    {
        base.FinishActions();
        PhotonNetwork.Disconnect();
    }


    /// <summary>
    /// Returns the id of the controller whose PhotonView this client owns, with an active owner.
    /// Falls back to Player01 when there are no controllers or none match.
    /// </summary>
    protected virtual PlayerControllerId GetLocalPlayerId()
    {
        PlayerControllerId playerId = PlayerControllerId.Player01;
        if (PlayerControllers != null && PlayerControllers.Count > 0)
        {
            foreach (CFPTPlayerController controller in PlayerControllers.Values)
            {
                if (controller != null)
                {
                    CFPTNetworkPlayerController networkPlayerController = controller.GetComponent<CFPTNetworkPlayerController>();
                    if (networkPlayerController != null && networkPlayerController.photonView.isMine && networkPlayerController.photonView.isOwnerActive)
                    {
                        playerId = controller.Id;
                        break;
                    }
                }
            }
        }

        return playerId;
    }

    /// <summary>
    /// In multiplayer the user's player is chosen by network ownership, not by the base rule.
    /// </summary>
    public override PlayerControllerId GetUserPlayerId()
    {
        return GetLocalPlayerId();
    }
}
