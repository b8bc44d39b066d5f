/**
 * CFPTAnalyticsController
 * <summary>
 *      Interface for an analytics controller
 * </summary>
 */
using Facebook.Unity;

using System.Collections.Generic;

/// <summary>
/// Base for an analytics back end: subclasses implement every tracking call and the parameter
/// builder, and the public game state field holds the state they keep.
/// </summary>
public abstract class CFPTAnalyticsController  {

	public CFPTAnalyticsManagerImpl.CFPTAnalyticsGameState gameState;

	public abstract void Init();

	public abstract void TrackEvent(string eventName, Dictionary<string,object> parameters);

	public abstract void UpdateGameState();

	public abstract void SetTerminationGameStateReason(string reason);

	public abstract void TrackInstall();

	public abstract void TrackSessionStart();

	public abstract void TrackSessionEnd();

	public abstract void TrackGameStartIntent();

	public abstract void TrackGameWon();

	public abstract void TrackGameLost();

	public abstract void TrackGameStart();

	public abstract void TrackGameQuit();

	public abstract void TrackPlayerLevelUp();

	public abstract void TrackCharacterChanged(string prevCharacter, string currentCharacter);

	public abstract void TrackItemCollected();

	public abstract void TrackCardUpgrade(CFPTPlayerCardData playerCardData);

	public abstract void TrackCardPlayed(CFPTGameCard gameCard, bool isCancellingAnother = false);

	public abstract void TrackCardDeployed(CFPTGameCard gameCard);

	public abstract void TrackCardChanged(string cardIn, string cardOut);

	public abstract void TrackOpenChest (CFPTChestData chestData);

	public abstract void TrackPurchaseChest(CFPTChestData chestData);

	public abstract void TrackUnlockChest(CFPTPlayerChestData playerChest);

	public abstract void TrackSettings ();

	public abstract void TrackUIInteraction(string uiName, string uiType, string uiAction);

	public abstract void ResetGameState ();

    /// <summary>
    /// Adds the common parameters for eventName to the given dictionary; the flags choose whether
    /// user data and client version go in, and callers use the returned dictionary, which may
    /// differ from the one passed.
    /// </summary>
    protected abstract Dictionary<string, object> AddBasicParameters(string eventName, Dictionary<string, object> parameters, bool addUserData = true, bool addClientVersion = true);

    /// <summary>
    /// Starts from an empty dictionary and returns whatever AddBasicParameters returns, so what the
    /// result holds depends wholly on the subclass.
    /// </summary>
    public Dictionary<string, object> CreateBasicDeltaDNAParameters(string eventName, bool addUserData = true, bool addClientVersion = true)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters = AddBasicParameters(eventName, parameters, addUserData, addClientVersion);
        return parameters;
    }
}
