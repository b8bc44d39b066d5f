/*
 * Base UI component. Init runs LoadControllers then InitControllers once unless forced, OnEnable
 * and OnDisable bind and unbind events, and shared helpers initialize child controllers and
 * trigger sounds through the sound manager.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    public bool IsInitialized { get; protected set; }

    #region Initialization
    /// <summary>
    /// IsInitialized is set before the hooks run, so a nested Init call from a hook returns at
    /// once.
    /// </summary>
    public virtual void Init(bool forceInit = false)
    {
        if (IsInitialized == false || forceInit)
        {
            IsInitialized = true;
            LoadControllers();
            InitControllers();
        }
    }

    protected virtual void OnEnable()
    {
        BindEvents();
    }

    protected virtual void OnDisable()
    {
        UnBindEvents();
    }

    protected virtual void LoadControllers()
    {
        // To implement in inheritors
    }

    protected virtual void InitControllers()
    {
        // To implement in inheritors
    }
    #endregion

    #region Events
    protected virtual void BindEvents()
    {
        // To implement in inheritors
    }

    protected virtual void UnBindEvents()
    {
        // To implement in inheritors
    }
    #endregion

    /// <summary>
    /// Null controllers are skipped; forceInit is passed through so children can be reinitialized
    /// too.
    /// </summary>
    protected virtual void InitController(UIController controller, bool forceInit = false)
    {
        if (controller != null)
        {
            controller.Init(forceInit);
        }
    }

    protected virtual void LoadController<T>(T controllerAttribute) where T : UIController
    {
        if (controllerAttribute == null)
        {
            controllerAttribute = FindObjectOfType<T>();
        }
    }

    public virtual void Refresh()
    {
        // To implement in inheritors...
    }

	#region Sound Events Triggering
	public virtual void PlaySound(string eventName)
	{
		// The sound event is tied to this component's GameObject and passed along with the event
		// name.
		Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent(eventName, this.gameObject);
	}

	public void PlayClickSound()
	{
		Singleton<CFPTSoundManagerImpl>.Instance.PlayClickSound();
	}

	public void PlayBattleSound()
	{
		Singleton<CFPTSoundManagerImpl>.Instance.PlayBattleSound();
	}
	#endregion
}
