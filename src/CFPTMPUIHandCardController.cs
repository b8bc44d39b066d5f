/*
 * Hand card for multiplayer: playing or discarding a card is sent as an RPC through the owning
 * player's network controller instead of being applied directly. The drop effect is shown only on
 * this client, and the card is hidden right away.
 */
using UnityEngine;

public class CFPTMPUIHandCardController : CFPTUIHandCardController
{
    /// <summary>
    /// Goes ahead only while the game is running and the card's player controller allows the play.
    /// </summary>
    protected override void PlayCard()
    {
        if (GameCard != null && GameCard.PlayerController != null)
        {
            if (GameCard.PlayerController.IsGameRunning)
            {
                CFPTNetworkPlayerController networkPlayerController = GetNetworkPlayerController();
                if (networkPlayerController != null && GameCard != null && GameCard.PlayerController.CanPlayCard(GameCard, false))
                {
                    // PlayCardRPC
                    networkPlayerController.PlayCardRPC(GameCard.CardId, PhotonTargets.All);

                    // Play FX
                    if (DropEffectControllerPrefab != null)
                    {
                        CFPTUICardDropEffectController newDropFX = Instantiate(DropEffectControllerPrefab);
                        newDropFX.transform.position = transform.position;
                        // Parented to the root of the card's hierarchy, keeping the card's world
                        // position set just above.
                        newDropFX.transform.SetParent(GetComponent<RectTransform>().root);

                        newDropFX.GameCard = GameCard;
                        newDropFX.Init(true);
                    }

                    // Hide card on HUD
                    if (HideCardOnPlay)
                    {
                        HideCard();
                    }
                }
            }
        }
    }

    protected override void DiscardCard()
    {
        CFPTNetworkPlayerController networkPlayerController = GetNetworkPlayerController();

        if (networkPlayerController != null && GameCard != null && GameCard.PlayerController.CanDiscardCard(GameCard, false))
        {
            networkPlayerController.DiscardCardRPC(GameCard.CardId, PhotonTargets.All);
        }
    }


    /// <summary>
    /// Returns null when there is no card, no player controller, or no network component on it.
    /// </summary>
    protected virtual CFPTNetworkPlayerController GetNetworkPlayerController()
    {
        CFPTNetworkPlayerController networkPlayerController = null;

        if (GameCard != null && GameCard.PlayerController != null)
        {
            networkPlayerController = GameCard.PlayerController.GetComponent<CFPTNetworkPlayerController>();
        }

        return networkPlayerController;
    }
}
