/*
 * Shows either a countdown to the next timed reward or a ready state, and hands out the reward
 * when tapped. Init sets the content state and timer text, then either starts a coroutine that
 * refreshes every UpdateIntervalInSeconds or refreshes once. Each refresh asks the reward manager
 * whether a reward can be given and reads the seconds left from the player manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CFPTUITimedRewardController : UIController
{
    protected const string ANIM_TRIGGER_ON  = "on";
    protected const string ANIM_TRIGGER_OFF = "off";

    public Transform ReadyContent;
    public Transform TimerContent;

    public UnityEngine.UI.Text Timer;

    public float UpdateIntervalInSeconds;

    public Animator Animator;

    /// <summary>
    /// Last state sent to the Animator, true meaning the off trigger, so UpdateContentState fires a
    /// trigger only on a change.
    /// </summary>
    protected bool IsOff;

    #region Methods

    protected override void LoadControllers()
    {
        base.LoadControllers();
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        // Starting as off means a ready reward fires the on trigger at the first check, while an
        // unavailable one fires nothing.
        IsOff = true;

        UpdateContentState();

        if (Timer != null)
        {
            Timer.text = GetTimerText();
        }

        // A zero or negative interval means no periodic updates, so the countdown stays as this
        // single refresh draws it.
        if (UpdateIntervalInSeconds > 0f)
        {
            StartCoroutine(TimedRefresh());
        }
        else
        {
            Refresh();
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        UpdateContentState();

        if (Timer != null)
        {
            Timer.text = GetTimerText();
        }
    }

    /// <summary>
    /// The refresh loop never ends by itself, so it is stopped here.
    /// </summary>
    protected void OnDestroy()
    {
        StopAllCoroutines();
    }

    protected void UpdateContentState()
    {
        // True while no reward can be given: the timer is shown and the ready content hidden.
        bool active = !Singleton<CFPTRewardManagerImpl>.Instance.CanGiveReward();

        if (TimerContent != null)
        {
            TimerContent.gameObject.SetActive(active);
        }

        if (ReadyContent != null)
        {
            ReadyContent.gameObject.SetActive(!active);
        }

        if (Animator != null && active != IsOff)
        {
            IsOff = active;

            // Enabled before each trigger so the trigger is processed even if the Animator was
            // disabled.
            Animator.enabled = true;

            Animator.SetTrigger(active ? ANIM_TRIGGER_OFF : ANIM_TRIGGER_ON);
        }
    }

    protected IEnumerator TimedRefresh()
    {
        while(true)
        {
            Refresh();

            yield return new WaitForSeconds(UpdateIntervalInSeconds);
        }
    }

    protected string GetTimerText()
    {
        string timerText = null;

        int currentSeconds = Singleton<CFPTPlayerManagerImpl>.Instance.GetTimeLeftForNextReward();

        // Zero or negative seconds left shows the tap prompt; Tap still checks the reward manager
        // on its own.
        if (currentSeconds <= 0)
        {
            timerText = "Tap to Open";
        }
        else
        {
            // Adds the seconds to DateTime's zero value to format them as a time of day, e.g. 3725
            // seconds gives 01:02:05 in the HH:mm:ss format, whatever the culture; durations of a
            // day or more wrap around.
            System.DateTime time = new System.DateTime();
            time = time.AddSeconds(currentSeconds);

            timerText = time.ToString("HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        return timerText;
    }

    public void Tap()
    {
        if (Singleton<CFPTRewardManagerImpl>.Instance.CanGiveReward())
        {
			Singleton<CFPTRewardManagerImpl>.Instance.GiveTimedReward();
        }
        else
        {
            Debug.LogWarning("[" + this.GetType().Name + "] Unable to give timed reward.");
        }
    }
    #endregion
}
