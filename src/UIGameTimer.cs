/*
 * Shows the remaining game time as minutes and seconds. On initialization it reads the maximum
 * time from the game time manager and starts. Each frame, while activated and not stopped, it
 * polls the current game time and redraws. Game mode start and finish events toggle activation,
 * and the time-ends event stops polling and redraws once more.
 */
using System;
using UnityEngine.UI;

/// <summary>
/// Thanks to unity's awesome erro handling, we shortced some tests by adding
/// components on the inspector, rather than use
/// GetComponent in our own code
/// </summary>
public class UIGameTimer : UIController
{
    protected const string TIMER_FORMAT = "{0:0}:{1:00}";

    public Text Timer;

    public float MaxTime;
    protected float timeLeft;
    protected float minutes;
    protected float seconds;
    
    /// <summary>
    /// Starts true so Update does nothing until InitControllers has read the maximum time.
    /// </summary>
    protected bool stopTimer = true;

    public bool IsActivated { get; protected set; }

    protected override void BindEvents()
    {
        base.BindEvents();

        GameMode.OnGameModeStarted += GameMode_OnGameModeStarted;
        GameMode.OnGameModeFinished += GameMode_OnGameModeFinished;
        CFPTGameTimeManagerImpl.OnTimeEnds += CFPTGameTimeManagerImpl_OnTimeEnds;
    }

    protected override void UnBindEvents()
    {
        GameMode.OnGameModeStarted -= GameMode_OnGameModeStarted;
        GameMode.OnGameModeFinished -= GameMode_OnGameModeFinished;
        CFPTGameTimeManagerImpl.OnTimeEnds -= CFPTGameTimeManagerImpl_OnTimeEnds;

        base.UnBindEvents();
    }

    protected void Update()
    {
        if (IsActivated && !stopTimer)
        {
            timeLeft = Singleton<CFPTGameTimeManagerImpl>.Instance.CurrentGameTime;
                       
            Refresh();
        }
    }

    protected override void InitControllers()
    {
        base.InitControllers();

        MaxTime = Singleton<CFPTGameTimeManagerImpl>.Instance.MaxGameTime;
        timeLeft = MaxTime;

        minutes = UnityEngine.Mathf.Floor(timeLeft / 60);
        seconds = timeLeft % 60;

        if (seconds > 59)
            seconds = 59;

        stopTimer = false;

        Refresh();
    }

    public override void Refresh()
    {
        base.Refresh();

        if (Timer == null)
            return;

        // Example: a timeLeft of 125.7 gives minutes 2 and seconds 5.7, which the format shows as
        // 2:06 because seconds are rounded to two digits.
        minutes = UnityEngine.Mathf.Floor(timeLeft / 60);
        seconds = timeLeft % 60;

        // Clamping keeps a value such as 59.6 from rounding up to a displayed 60.
        if (seconds > 59)
            seconds = 59;

        //Tratar valores negativo, o certo seria ter negtivo para saber o tempo de extensao 
        if (minutes < 0)
            minutes = 0;
        if (seconds < 0)
            seconds = 0;

        Timer.text = String.Format(TIMER_FORMAT, minutes, seconds);
    }

    public virtual void Activate(bool activate)
    {
        IsActivated = activate;
    }

    protected virtual void GameMode_OnGameModeStarted(GameMode gameMode)
    {
        Activate(true);
    }

    protected virtual void GameMode_OnGameModeFinished(GameMode gameMode)
    {
        Activate(false);
        stopTimer = true;
    }

    /// <summary>
    /// Stops polling. Refresh then recomputes minutes and seconds from the last polled timeLeft,
    /// clamping negatives to 0:00.
    /// </summary>
    protected void CFPTGameTimeManagerImpl_OnTimeEnds()
    {
        IsActivated = false;
        stopTimer = true;
                
        minutes = 0;
        seconds = 0;

        Refresh();
    }
}
