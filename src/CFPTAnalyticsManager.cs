using UnityEngine;
using UnityEngine.SceneManagement;

/**
 * CFPTAnalyticsManager
 * <summary>
 *      Singleton that centralizes analytics managment.
 * </summary>
 */

public class CFPTAnalyticsManager : Singleton<CFPTAnalyticsManagerImpl> {
}
