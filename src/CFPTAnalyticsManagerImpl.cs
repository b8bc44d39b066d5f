/*
 * Sends analytics calls from game code on to one controller object, and does nothing while that
 * controller is null. InitActions builds the controller through InitController, which creates a
 * CFPTDeltaDNAAnalyticsController, initialises it and records a session start. OnApplicationQuit
 * records the session end. The match won, lost, start, start-intent and quit methods first ask the
 * controller to refresh its game state and only then send the event.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CFPTAnalyticsManagerImpl : Manager
{
    protected const bool ENABLE_ANALYTICS = true;
    /// <summary>
    /// Null until InitController runs. Every public method checks it, so calls made before that are
    /// dropped, not queued.
    /// </summary>
    public CFPTAnalyticsController Controller = null;

    #region PUBLIC MEMBERS
    public void TrackEvent(string eventName, Dictionary<string, object> parameters)
    {
        if (Controller != null)
        {
            Controller.TrackEvent(eventName, parameters);
        }
    }


    public void TrackInstall()
    {
        if (Controller != null)
        {
            Controller.TrackInstall();
        }
    }

    public void TrackSessionStart()
    {
        if (Controller != null)
        {
            Controller.TrackSessionStart();
        }
    }

    public void TrackSessionEnd()
    {
        if (Controller != null)
        {
            Controller.TrackSessionEnd();
        }
    }

    /// <summary>
    /// The refresh comes before the event. TrackGameLost, TrackGameStart, TrackGameStartIntent and
    /// TrackGameQuit use the same order.
    /// </summary>
    public void TrackGameWon()
    {
        if (Controller != null)
        {
            Controller.UpdateGameState();
            Controller.TrackGameWon();
        }
    }

    public void TrackGameLost()
    {
        if (Controller != null)
        {
            Controller.UpdateGameState();
            Controller.TrackGameLost();
        }
    }

    public void TrackGameStart()
    {
        if (Controller != null)
        {
            Controller.UpdateGameState();
            Controller.TrackGameStart();
        }
    }

    public void TrackGameStartIntent()
    {
        if (Controller != null)
        {
            Controller.UpdateGameState();
            Controller.TrackGameStartIntent();
        }
    }

    public void TrackGameQuit()
    {
        if (Controller != null)
        {
            Controller.UpdateGameState();
            Controller.TrackGameQuit();
        }
    }

    public void TrackPlayerLevelUp()
    {
        if (Controller != null)
        {
            Controller.TrackPlayerLevelUp();
        }
    }

    public void TrackCharacterChanged(string prevCharacter, string currentCharacter)
    {
        if (Controller != null)
        {
            Controller.TrackCharacterChanged(prevCharacter, currentCharacter);
        }
    }

    public void TrackItemCollected()
    {
        if (Controller != null)
        {
            Controller.TrackItemCollected();
        }
    }

    public void TrackCardUpgrade(CFPTPlayerCardData playerCardData)
    {
        if (Controller != null)
        {
            Controller.TrackCardUpgrade(playerCardData);
        }
    }

    /// <summary>
    /// isCancellingAnother defaults to false, and that value is forwarded when callers pass only
    /// the card.
    /// </summary>
    public void TrackCardPlayed(CFPTGameCard gameCard, bool isCancellingAnother = false)
    {
        if (Controller != null)
        {
            Controller.TrackCardPlayed(gameCard, isCancellingAnother);
        }
    }

    public void TrackCardDeployed(CFPTGameCard gameCard)
    {
        if (Controller != null)
        {
            Controller.TrackCardDeployed(gameCard);
        }
    }

    public void TrackCardChanged(string cardIn, string cardOut)
    {
        if (Controller != null)
        {
            Controller.TrackCardChanged(cardIn, cardOut);
        }
    }

    public void TrackOpenChest(CFPTChestData chestData)
    {
        if (Controller != null)
        {
            Controller.TrackOpenChest(chestData);
        }
    }

    public void TrackPurchaseChest(CFPTChestData chestData)
    {
        if (Controller != null)
        {
            Controller.TrackOpenChest(chestData);
        }
    }

    public void TrackUnlockChest(CFPTPlayerChestData playerChest)
    {
        if (Controller != null)
        {
            Controller.TrackUnlockChest(playerChest);
        }
    }

    public void TrackSettings()
    {
        if (Controller != null)
        {
            Controller.TrackSettings();
        }
    }

    public void TrackUIInteraction(string uiName, string uiType, string uiAction)
    {
        if (Controller != null)
        {
            Controller.TrackUIInteraction(uiName, uiType, uiAction);
        }
    }

    /// <summary>
    /// Refreshes the controller's game state without sending any event.
    /// </summary>
    public void UpdateGameState()
    {
        if (Controller != null)
        {
            Controller.UpdateGameState();
        }
    }

    public void SetTerminationGameStateReason(string reason)
    {
        if (Controller != null)
        {
            Controller.SetTerminationGameStateReason(reason);
        }
    }

    /// <summary>
    /// Only forwards the call, because this class keeps no game state of its own to clear.
    /// </summary>
    public void ResetGameState()
    {
        if (Controller != null)
        {
            Controller.ResetGameState();
        }
    }
    #endregion

    #region PROTECTED
    /// <summary>
    /// Base initialisation runs first, then InitController. Each call replaces the controller with
    /// a new one, because forceInit only reaches the base.
    /// </summary>
    protected override void InitActions(bool forceInit)
    {
        base.InitActions(forceInit);

        InitController();
    }

    /// <summary>
    /// Ends the session on the controller that InitController started it on, with the same null
    /// check the public methods use.
    /// </summary>
    protected void OnApplicationQuit()
    {
        if (Controller != null)
        {
            Controller.TrackSessionEnd();
        }
    }
    #endregion

    #region PRIVATE
    /// <summary>
    /// The concrete controller type is fixed here. Init comes before TrackSessionStart, so the
    /// session event goes through an initialised controller.
    /// </summary>
    protected void InitController()
    {
        Controller = new CFPTDeltaDNAAnalyticsController();

        Controller.Init();

        Controller.TrackSessionStart();
    }
    #endregion
}
