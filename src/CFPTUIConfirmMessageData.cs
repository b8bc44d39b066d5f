/*
 * Serializable data for a confirmation message; the constructor starts with empty text, no
 * counter, and the Text counter type.
 */
using System;

[Serializable]
public class CFPTUIConfirmMessageData
{
    public string Message;
    public bool ShowCounter;
    public CFPTUICounterType CounterType;
    public string CounterValue;

    public CFPTUIConfirmMessageData()
    {
        Message = string.Empty;
        ShowCounter = false;
        CounterType = CFPTUICounterType.Text;
        CounterValue = string.Empty;
    }
}
