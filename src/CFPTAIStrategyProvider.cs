/*
 * Looks up AI strategy and behaviour data by id in the data manager and turns it into a prefab or
 * a new instance through Provider's generic GetPrefab and GetInstance. CFPTAIStrategyProvider is
 * only a singleton wrapper around CFPTAIStrategyProviderImpl. The strategy controller uses
 * GetStrategyBehaviourInstance to create its behaviours.
 */
using UnityEngine;

public class CFPTAIStrategyProvider : Singleton<CFPTAIStrategyProviderImpl> {
}

/**
 * CFPTAIStrategyProvider.
 * <summary>
 * 		This class is in charge of providing CFPTAIStrategyController and CFPTAIStrategyBehaviour instances.
 * </summary>
 */
public class CFPTAIStrategyProviderImpl : Provider {

	/// <summary>
	/// Returns the prefab for the data of the strategy id without creating an instance.
	/// </summary>
	public CFPTAIStrategyController GetStrategyPrefab(string id) {
		CFPTAIStrategyController ret = null;
		CFPTAIStrategyData data = GetStrategyData (id);
		ret = GetPrefab <CFPTAIStrategyController, CFPTAIStrategyData> (data);
		return ret;
	}

	/// <summary>
	/// Creates a new controller instance each call, from the data found for the id.
	/// </summary>
	public CFPTAIStrategyController GetStrategyInstance(string id) {
		CFPTAIStrategyController ret = null;
		CFPTAIStrategyData data = GetStrategyData (id);
		ret = GetInstance <CFPTAIStrategyController, CFPTAIStrategyData> (data);
		return ret;
	}

	/// <summary>
	/// Every other strategy method goes through this lookup by id.
	/// </summary>
	public CFPTAIStrategyData GetStrategyData(string id) {
		return Singleton<CFPTDataManagerImpl>.Instance.GetAIStrategy (id);
	}


	public CFPTAIStrategyBehaviour GetStrategyBehaviourPrefab(string id) {
		CFPTAIStrategyBehaviour ret = null;
		CFPTAIStrategyBehaviourData data = GetStrategyBehaviourData (id);
		ret = GetPrefab <CFPTAIStrategyBehaviour, CFPTAIStrategyBehaviourData> (data);
		return ret;
	}

	/// <summary>
	/// Creates a fresh behaviour instance each call; the controller validates it and parents it
	/// under itself.
	/// </summary>
	public CFPTAIStrategyBehaviour GetStrategyBehaviourInstance(string id) {
		CFPTAIStrategyBehaviour ret = null;
		CFPTAIStrategyBehaviourData data = GetStrategyBehaviourData (id);
		ret = GetInstance <CFPTAIStrategyBehaviour, CFPTAIStrategyBehaviourData> (data);
		return ret;
	}

	/// <summary>
	/// Every other behaviour method goes through this lookup by id.
	/// </summary>
	public CFPTAIStrategyBehaviourData GetStrategyBehaviourData(string id) {
		return Singleton<CFPTDataManagerImpl>.Instance.GetAIStrategyBehaviour (id);
	}
}
