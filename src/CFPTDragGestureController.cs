/*
 * Lets a card be dragged once for each pointer press. OnPointerDown enables dragging, and a drag
 * moves the target to the gesture position and reports each move. On the drop it fires OnDrop,
 * plays a sound, snaps the target back and disables dragging again. Taps and finished long presses
 * are only reported through static events. The enable and canDrag flags and dragFingerIndex are
 * the state that links the handlers.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

/// <summary>
/// This class is responsable to do events for the card in the game,
/// including moving, dragging and show the details of the card
/// </summary>

public class CFPTDragGestureController : MonoBehaviour, IPointerDownHandler
{
    public enum InputMode { PinchOnly, TwistOnly, PinchAndTwist };

    public Transform target;
    private bool dragging;
    private bool canDrag;
    protected bool enable;
    protected Vector3 originalPosition;

    public float pinchScaleFactor = 0.02f;
    public Vector3 MaxScale = Vector3.one;
    public Vector3 MinScale = Vector3.one;

    public string DragSoundEvent = "UiCardDrag";
    public string DropSoundEvent = "UiCardDrop";

    // storage for the finger index that we're dragging around (-1: none, remember to filter this out)
    protected int dragFingerIndex = -1;

    /// <summary>
    /// Static events are shared by every card instance, so each call passes the card's transform to
    /// tell listeners which card acted.
    /// </summary>
    public static event Action<Transform, Vector3> OnSelected;
    public static event Action<Transform, Vector3> OnDrop;
    public static event Action<Transform, Vector3> OnMoving;
    public static event Action<Transform, LongPressGesture, Vector3> OnLongTouch;

    private bool Dragging
    {
        get { return dragging; }

        set
        {
            if (dragging != value)
            {
                dragging = value;
            }
        }
    }

    void OnTap(TapGesture gesture)
    {
        if(OnSelected != null)
        {
            OnSelected(target, gesture.Position);
        }
    }

    void OnDrag(DragGesture gesture)
    {
        if (!enable)
            return;

        // Only the first finger of the gesture is tracked, so a multi-finger drag follows that
        // finger alone.
        FingerGestures.Finger finger = gesture.Fingers[0];

        // drag just started? look for drag target
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            // Without a prior pointer press canDrag is false. dragFingerIndex then keeps its old
            // value (-1 after a drop), so later Updated and Ended phases of this gesture are
            // ignored.
            if (!canDrag) return;

            // store the finger index
            originalPosition = target.position;
            dragFingerIndex = finger.Index;

            Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent(DragSoundEvent, gameObject);

        }
        // current finger index must match the one we're using to drag something
        else if (finger.Index == dragFingerIndex)
        {
            if (gesture.Phase == ContinuousGesturePhase.Updated)
            {
                // The raw gesture position is assigned directly, without passing through
                // GetWorldPos.
                target.position = gesture.Position;

                if(OnMoving != null)
                {
                    OnMoving(target, gesture.Position);
                }
            }
            else // ended or canceled
            {
                // Clearing the finger index and canDrag means another drag needs a new pointer
                // press first.
                dragFingerIndex = -1;
                canDrag = false;

                Singleton<CFPTSoundManagerImpl>.Instance.TriggerSoundEvent(DropSoundEvent, gameObject);

                if (OnDrop != null)
                {
                    // OnDrop fires before the snap-back, so listeners still see the target at the
                    // drop position.
                    OnDrop(target, gesture.Position);
                }

                target.position = originalPosition;
                // Clears enable as well, so long presses are also ignored until the next pointer
                // press.
                SetEnable(false);
            }
        }
    }

    private void OnLongPress(LongPressGesture gesture)
    {
        if (!enable)
            return;

        if(gesture.State == GestureRecognitionState.Ended)
        {
            if(OnLongTouch != null)
            {
                // Reports the recognizer's message target transform rather than the target field.
                OnLongTouch(gesture.Recognizer.EventMessageTarget.transform, gesture, gesture.Position);
            }
        }

    }

    public void SetEnable(bool _enable)
    {
        enable = _enable;
        // Both flags move together: enabling allows one drag, and a drop or a false call blocks
        // further gestures.
        canDrag = _enable;
    }

    public Vector3 GetWorldPos(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        // Finds where the camera ray crosses the z = 0 plane. For example, origin z -10 and
        // direction z 0.5 give distance 20, and the point's z is -10 + 0.5 × 20 = 0.
        float rayDistance = -ray.origin.z / ray.direction.z;
        return ray.GetPoint(rayDistance);
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        // A pointer press is what arms the card for the next drag.
        SetEnable(true);
    }
}
