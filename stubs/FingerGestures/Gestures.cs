// Stand-in for FingerGestures' gesture events (global namespace): Gesture and the gesture kinds
// the scripts receive as messages (OnTap, OnDrag, OnLongPress, OnSwipe, ...), with the fields
// their handlers read.
using UnityEngine;

public enum ContinuousGesturePhase
{
    Started,
    Updated,
    Ended
}

public enum GestureRecognitionState
{
    Started,
    InProgress,
    Ended
}

public abstract class Gesture
{
    /// <summary>The fingers making the gesture, the first one at 0.</summary>
    public FingerGestures.Finger[] Fingers { get; internal set; }

    /// <summary>Screen point where the gesture began.</summary>
    public Vector2 StartPosition { get; internal set; }

    /// <summary>Screen point where the gesture is now.</summary>
    public Vector2 Position { get; internal set; }

    /// <summary>The object under the finger when the gesture began.</summary>
    public GameObject Selection { get; internal set; }

    public GestureRecognitionState State { get; internal set; }

    /// <summary>What recognised the gesture, naming the object its messages go to.</summary>
    public GestureRecognizer Recognizer { get; internal set; }
}

public class TapGesture : Gesture
{
}

public class DragGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; internal set; }
}

public class LongPressGesture : Gesture
{
}

public class PinchGesture : Gesture
{
}

public class SwipeGesture : Gesture
{
}

public class PointCloudGesture : Gesture
{
}
