/*
 * In-match UI for one player. It chooses one of two actions-controller versions, loads its child
 * controllers and initializes them with this player. It listens to the static win and death events
 * of all players. On either event it plays win or lose music, deactivates mana and health across
 * frames, then shows the win or lose message with both players' data.
 */
#region Imports

using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

#endregion // Imports

public class CFPTUIPlayerController : CFPTUIPlayerBaseController
{
    #region Members

    public CFPTUIDrawPileController DrawPileController;
    public CFPTUIHandController HandController;
    public CFPTUIHealthController HealthController;
    public CFPTUIManaController ManaController;
    public CFPTUIArmorController ArmorController;
    public CFPTUIActionsController ActionsControllerV1;
    public CFPTUIActionsController ActionsControllerV2;
    public CFPTUICreatureActionsController CreaturesController;
    protected CFPTUIActionsController currentActionsController;

    public CFPTUIFinishMatchMessageController WinMessage;
    public CFPTUIFinishMatchMessageController LoseMessage;

    public float TimeToShowMessages = 2.0f;

    public bool UseActionsV1 = true;
    public bool CanShowWinOrLoseMessage = true;

    #endregion // Members


    #region Methods

    /// <summary>
    /// currentActionsController is chosen here by UseActionsV1 and is the one LoadControllers and
    /// InitControllers use.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        currentActionsController = ActionsControllerV1;
        if (!UseActionsV1)
        {
            currentActionsController = ActionsControllerV2;
        }

        currentActionsController.gameObject.SetActive(true);
    }

    /// <summary>
    /// The events are static, so every instance hears every player's win and death. The handlers
    /// therefore compare ids with their own player.
    /// </summary>
    protected override void BindEvents()
    {
        base.BindEvents();
        CFPTPlayerController.OnPlayerWin += CFPTPlayerController_OnPlayerWin;
        CFPTPlayerController.OnPlayerDead += CFPTPlayerController_OnPlayerDead;
    }

    protected override void UnBindEvents()
    {
        CFPTPlayerController.OnPlayerWin -= CFPTPlayerController_OnPlayerWin;
        CFPTPlayerController.OnPlayerDead -= CFPTPlayerController_OnPlayerDead;

        base.UnBindEvents();
    }

    protected override void LoadControllers()
    {
        base.LoadControllers();

        LoadController(DrawPileController);
        LoadController(HandController);
        LoadController(HealthController);
        LoadController(ManaController);
        LoadController(ArmorController);
        // Only the chosen actions version is loaded. CreaturesController is not loaded here but is
        // still initialized below.
        LoadController(currentActionsController);
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        InitController(DrawPileController, PlayerController);
        InitController(HandController, PlayerController);
        InitController(HealthController, PlayerController);
        InitController(ManaController, PlayerController);
        InitController(ArmorController, PlayerController);
        InitController(currentActionsController, PlayerController);
        InitController(CreaturesController, PlayerController);
    }

    /// <summary>
    /// Null controllers are skipped, so any child may be left unassigned in the inspector.
    /// </summary>
    protected virtual void InitController(CFPTUIPlayerBaseController controller, CFPTPlayerController playerController, bool forceInit = false )
    {
        if( controller != null )
        {
            controller.Init(playerController, forceInit);
        }
    }

    /// <summary>
    /// The death of this controller's player means a loss, and the death of any other player means
    /// a win. Either way the finish sequence runs for this controller's player, not for the
    /// event's.
    /// </summary>
    protected virtual void CFPTPlayerController_OnPlayerDead(CFPTPlayerController playerController)
    {
        if (CanShowWinOrLoseMessage)
        {
            bool hasWon = false;
            if (PlayerController.Id == playerController.Id)
            {
                Singleton<CFPTSoundManagerImpl>.Instance.PlayLoseMusic();
            }
            else
            {
                Singleton<CFPTSoundManagerImpl>.Instance.PlayWinMusic();
                hasWon = true;
            }
            StartCoroutine(FinishCoroutine(PlayerController, hasWon));
        }
    }

    /// <summary>
    /// Mirror of the death handler: a win by this player is a win, and a win by anyone else is a
    /// loss.
    /// </summary>
    protected virtual void CFPTPlayerController_OnPlayerWin(CFPTPlayerController playerController)
    {
        if (CanShowWinOrLoseMessage)
        {
            bool hasWon = false;
            if (PlayerController.Id != playerController.Id)
            {
                Singleton<CFPTSoundManagerImpl>.Instance.PlayLoseMusic();
            }
            else
            {
                Singleton<CFPTSoundManagerImpl>.Instance.PlayWinMusic();
                hasWon = true;
            }
            StartCoroutine(FinishCoroutine(PlayerController, hasWon));
        }
    }

    /// <summary>
    /// Mana and health are refreshed and deactivated on separate end-of-frame waits, then
    /// TimeToShowMessages seconds pass before the result message appears.
    /// </summary>
    protected IEnumerator FinishCoroutine(CFPTPlayerController playerController, bool hasWon)
    {
        yield return new WaitForEndOfFrame();

        if (ManaController != null)
        {
            ManaController.Refresh();
            ManaController.Deactivate();
        }

        yield return new WaitForEndOfFrame();

        if (HealthController != null)
        {
            HealthController.Refresh();
            HealthController.Deactivate();
        }

        yield return new WaitForSeconds(TimeToShowMessages);

        CFPTGameMode currentGameMode = Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode;
        // The opponent is the other side: a Local player looks up Remote, and any other id looks
        // up Local.
        CFPTPlayerController opponentPlayerController = currentGameMode.GetPlayerController(playerController.Id == PlayerControllerId.Local ? PlayerControllerId.Remote : PlayerControllerId.Local);

        // The same two players fill opposite slots. This player is the winner in WinMessage and
        // the loser in LoseMessage.
        if (hasWon)
        {
            if (WinMessage != null)
            {
                WinMessage.SetWinnerPlayerData(playerController.PlayerData);
                WinMessage.SetLoserPlayerData(opponentPlayerController.PlayerData);
                WinMessage.Show();
            }
        }
        else
        {
            if (LoseMessage != null)
            {
                LoseMessage.SetLoserPlayerData(playerController.PlayerData);
                LoseMessage.SetWinnerPlayerData(opponentPlayerController.PlayerData);
                LoseMessage.Show();
            }
        }
    }

    #endregion // Methods
}
