/*
 * Runs the match clock. It counts down from MaxGameTime each frame while started and while the
 * current mode runs. At PartyGameTime remaining it starts party mode, and at zero it stops and
 * raises OnTimeEnds.
 */
using UnityEngine;

public class CFPTGameTimeManager : Singleton<CFPTGameTimeManagerImpl>
{

}

public class CFPTGameTimeManagerImpl : Manager
{
    public static event System.Action OnTimeEnds;

    // --- Properties ---
    public bool IsStarted { get; protected set; }
    // ------------------

    // --- Public variables ---
    public float CurrentGameTime;
    public float MaxGameTime = 180f;
    public float PartyGameTime = 60f;
    // ------------------------

    // --- Properties ---
    public bool IsPaused
    {
        get
        {
            // Unity's object-to-bool check makes this false when no mode exists, so the clock
            // counts down without a mode.
            return Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode && !Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted;
        }
    }

    // ------------------

    // --- Manager ---
    protected override void InitActions(bool forceInit)
    {
        base.InitActions(forceInit);

        // Each init resets the clock to the full duration. StartActions must then be called before
        // Update counts.
        CurrentGameTime = MaxGameTime;
    }

    public void StartActions()
    {
        IsStarted = true;
    }
    // ---------------

    // --- Monobehaviour ---
    protected void Update()
    {
        if (CurrentGameTime > 0 && IsStarted && !IsPaused)
        {
            CurrentGameTime -= Time.deltaTime;

            // IsOnPartyTime keeps StartPartyMode from firing every frame once at most 60 seconds
            // are left.
            if (CurrentGameTime <= PartyGameTime && Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode != null && !Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsOnPartyTime)
            {
                Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.StartPartyMode();
            }

            if (CurrentGameTime <= 0)
            {
                TimeEnds();
            }
        }
    }
    // ---------------------

    // --- Protected methods ---
    protected void TimeEnds()
    {
        // Clearing IsStarted stops Update, so OnTimeEnds fires only once per start.
        IsStarted = false;

        if (OnTimeEnds != null)
        {
            OnTimeEnds();
        }
    }
    // ------------------------

    // --- Public methods ---
    public void ChangeCurrentTime(float newTime)
    {
        // newTime is elapsed time. With MaxGameTime 180 and newTime 30, the remaining time becomes
        // 150.
        CurrentGameTime = MaxGameTime - newTime;
    }
    // ----------------------
}
