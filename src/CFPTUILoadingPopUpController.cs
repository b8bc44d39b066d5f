using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// CFPT UI loading pop up controller.
/// </summary>
public class CFPTUILoadingPopUpController : UIPopUpController
{
    #region Properties

    public Animator animator;
    public Image LodingBar;
    protected string LOADING_KEY = "UI_LOADING";

    #endregion

    #region MonoBehavior

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // Kept across scene loads so the same loading screen can cover the switch from one scene
        // to the next.
        DontDestroyOnLoad(this);
        GetAnimator();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Start the loading scren animation.
    /// </summary>
    public virtual void StartLoading()
    {
        Debug.Log("Starting Loading Screen");

        // The animator is looked up again here, since StartLoading may run before Awake has found
        // one.
        GetAnimator();

        this.gameObject.SetActive(true);

        if (animator != null)
        {
            animator.enabled = true;
            // Only the "In" trigger is set here; hiding is left to the animation or to Stop, which
            // falls back to Hide when there is no animator.
            animator.SetTrigger("In");
        }
    }

    /// <summary>
    /// Updates the loading state.
    /// </summary>
    /// <param name="progress">Progress.</param>
    public virtual void UpdateLoadingState(float progress)
    {
        Debug.Log("Loading... " + (progress * 100) + "%");

        if (LodingBar != null)
        {
            // Progress is expected in the 0 to 1 range that fillAmount uses; 0.5 fills half the
            // bar and logs "Loading... 50%".
            LodingBar.fillAmount = progress;
        }
    }

    /// <summary>
    /// Fills the loading bar when loading is done.
    /// </summary>
    public virtual void LoadingDone()
    {
        if (LodingBar != null)
        {
            LodingBar.fillAmount = 1f;
        }
    }

    /// <summary>
    /// Stop the loading screen animation.
    /// </summary>
	public virtual void Stop()
    {
        Debug.Log("Stop Loading Screen");

        GetAnimator();

        if (animator != null)
        {
            // With an animator, the object stays active until the "Out" animation ends; Hide is
            // called directly only when no animator exists.
            animator.SetTrigger("Out");
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Hide the loading screen.
    /// </summary>
    public override void Hide()
    {
        Debug.Log("Stop Loading Screen");

        GetAnimator();

        if (animator != null)
        {
            // The animator is disabled before the object is turned off, and StartLoading enables
            // it again before the next "In" trigger.
            animator.enabled = false;
        }

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the first Animator on this GameObject is used, and an animator that is already assigned
    /// is never replaced.
    /// </summary>
    protected void GetAnimator()
    {
        if (animator == null)
        {
            Animator[] animators = GetComponents<Animator>();

            if (animators != null && animators.Length > 0)
            {
                animator = animators[0];
            }
        }
    }

    #endregion
}
