using UnityEngine;
using UnityEngine.SceneManagement;

/**
 * WELREVIKAnalyticsManager
 * <summary>
 *      Singleton that centralizes analytics managment.
 * </summary>
 */

public class WELREVIKAnalyticsManager : Singleton<WELREVIKAnalyticsManagerImpl> {
}
