/*
 * Splits a number of seconds into hours, minutes and seconds and passes them to UpdateTimer, which
 * does nothing here and is meant to be overridden to draw the text. Holds format strings for hour,
 * minute and second text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CFPTUITimerTextBase : UIController
{
    #region Variables

    protected const string HHMMSS_FORMAT = "{0}H {1}M {2}S";
    protected const string HHMM_FORMAT   = "{0}H {1}M";
    protected const string MMSS_FORMAT   = "{0}M {1}S";
    protected const string SS_FORMAT     = "{0}S";

    public Text TimerText;
    #endregion

    #region Methods

    protected virtual void UpdateTimer(int hours, int minutes, int seconds)
    {
        // to inherit
    }

    protected virtual void CalculateNewtime(double newTime)
    {
        int hours = 0;
        int minutes = 0;
        // The cast drops the fraction, e.g. 3725.9 gives 3725, which the loops turn into 1 hour, 2
        // minutes and 5 seconds; a negative value passes through as seconds, with zero hours and
        // minutes.
        int seconds = (int)newTime;

        if (seconds >= 60)
        {
            while (seconds >= 60)
            {
                seconds -= 60;
                minutes += 1;
            }

            if (minutes >= 60)
            {
                while (minutes >= 60)
                {
                    minutes -= 60;
                    hours += 1;
                }
            }
        }
        

        UpdateTimer(hours, minutes, seconds);
    }
    #endregion
}
