/*
 * Game manager for this game's mode type; when the application quits it reports the session end to
 * analytics.
 */
using UnityEngine;

public class CFPTGameManagerImpl : GameManager<CFPTGameMode> {
	#region Init Actions

	protected override void InitActions(bool forceInit)
	{
		base.InitActions(forceInit);
	}

	#endregion
	#region Monobehaviour Methods

	protected void OnApplicationQuit()
	{
		// send analytics message
		Singleton<CFPTAnalyticsManagerImpl>.Instance.TrackSessionEnd();
	}

	#endregion
}
