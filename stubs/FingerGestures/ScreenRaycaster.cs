// Stand-in for FingerGestures' ScreenRaycaster (global namespace): the component that finds the
// object under a finger through its cameras. The host's simulated gestures name their object, so
// nothing is raycast; the cameras are kept as set.
using UnityEngine;

public class ScreenRaycaster : MonoBehaviour
{
    public Camera[] Cameras = new Camera[0];
}
