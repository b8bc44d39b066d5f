// Stand-in for FingerGestures (global namespace): its Finger type, and the host's way in. There is
// no touch screen to recognise gestures from, so the host delivers a drag or a long press to a
// named object as FingerGestures does: messages OnDrag(DragGesture) / OnLongPress(LongPressGesture)
// sent to the object under the finger, which is also the recognizer's message target; a swipe
// goes to the object holding the swipe recognizer as OnSwipe(SwipeGesture).
using UnityEngine;

public static class FingerGestures
{
    public class Finger
    {
        internal Finger(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }

    /// <summary>The one finger the host touches with.</summary>
    static readonly Finger firstFinger = new Finger(0);

    /// <summary>
    /// A one-finger drag of target from one screen point to another, delivered at once as three
    /// OnDrag messages of the same DragGesture: Started at from, Updated at to, Ended at to.
    /// Selection is target; nothing is sent once target is destroyed.
    /// </summary>
    public static void SimulateDrag(GameObject target, Vector2 from, Vector2 to)
    {
        if (target == null)
        {
            return;
        }
        DragGesture gesture = new DragGesture();
        Begin(gesture, target, from);

        gesture.Phase = ContinuousGesturePhase.Started;
        gesture.State = GestureRecognitionState.Started;
        Send(target, "OnDrag", gesture);

        gesture.Position = to;
        gesture.Phase = ContinuousGesturePhase.Updated;
        gesture.State = GestureRecognitionState.InProgress;
        Send(target, "OnDrag", gesture);

        gesture.Phase = ContinuousGesturePhase.Ended;
        gesture.State = GestureRecognitionState.Ended;
        Send(target, "OnDrag", gesture);
    }

    /// <summary>
    /// A one-finger swipe from one screen point to another, recognised at once: one OnSwipe
    /// message to target, the swipe recognizer's object. Nothing is selected (null Selection).
    /// </summary>
    public static void SimulateSwipe(GameObject target, Vector2 from, Vector2 to)
    {
        SwipeGesture gesture = new SwipeGesture();
        Begin(gesture, target, from);
        gesture.Selection = null;
        gesture.Position = to;
        gesture.State = GestureRecognitionState.Ended;
        Send(target, "OnSwipe", gesture);
    }

    /// <summary>A one-finger long press on target at a screen point: one OnLongPress message, recognised (Ended).</summary>
    public static void SimulateLongPress(GameObject target, Vector2 at)
    {
        LongPressGesture gesture = new LongPressGesture();
        Begin(gesture, target, at);
        gesture.State = GestureRecognitionState.Ended;
        Send(target, "OnLongPress", gesture);
    }

    static void Begin(Gesture gesture, GameObject target, Vector2 at)
    {
        gesture.Fingers = new[] { firstFinger };
        gesture.StartPosition = at;
        gesture.Position = at;
        gesture.Selection = target;
        gesture.Recognizer = new GestureRecognizer(target);
    }

    static void Send(GameObject target, string message, Gesture gesture)
    {
        if (target != null)
        {
            target.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
        }
    }
}
