// Stand-in for FingerGestures' GestureRecognizer (global namespace): here only what a delivered
// gesture tells about its recognizer, the object its messages are sent to. (In FingerGestures a
// recognizer is a component; the host's simulated gestures need none.)
using UnityEngine;

public class GestureRecognizer
{
    internal GestureRecognizer(GameObject eventMessageTarget)
    {
        EventMessageTarget = eventMessageTarget;
    }

    public GameObject EventMessageTarget { get; private set; }
}
