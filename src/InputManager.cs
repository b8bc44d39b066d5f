/*
 * Collects gesture callbacks and UI callbacks and rebroadcasts them as C# events to subscribers. A
 * single instance is reached through Instance, which uses an existing InputManager, else a
 * GameObject tagged InputManager, else a prefab loaded from Resources. Awake keeps the object
 * across scene loads and caches its ScreenRaycaster in a static field. Gesture handlers drop input
 * while touches are disabled and ignore selections on the UI layer. Each UI callback sets a flag
 * that, for 0.3 seconds, makes taps behave as if nothing were selected, so a UI click is not also
 * handled as a scene tap.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InputEventArgs : System.EventArgs {
	public Gesture gesture;
	public InputEventArgs(Gesture _gesture)
	{
		gesture = _gesture;
	}
}

public class UIInputEventArgs : System.EventArgs {
	public GameObject sender, target;
	public UIInputEventArgs(GameObject _sender, GameObject _target = null)
	{
		sender = _sender;
		target = _target;
	}
}

public class InputManager : MonoBehaviour {

	/// <summary>
	/// Cached singleton; Unity's overloaded bool conversion in !_instance makes a destroyed
	/// instance count as missing, so it is looked up again.
	/// </summary>
	private static InputManager _instance;
    private bool avoidTouchesInScene;

	/// <summary>
	/// Static so that Instance and AddNewCameraForRaycast share the raycaster of whichever object
	/// became the instance.
	/// </summary>
	private static ScreenRaycaster raycaster;
    [HideInInspector]
    public bool NotifyNullTap = false;


    public static InputManager Instance

	{
		get
		{
			// Once OnApplicationQuit has run, returns null rather than searching for or loading a
			// new prefab during shutdown.
			if(applicationIsQuitting)
				return null;

			if(!_instance)
			{
				_instance = (InputManager) FindObjectOfType(typeof(InputManager));
				if(!_instance)
				{
					GameObject go = GameObject.FindGameObjectWithTag ("InputManager") ;
					if(go == null)
					{
						go = (GameObject) Instantiate(Resources.Load("Prefabs/InputManager"));
					}

					_instance = go.GetComponent<InputManager>();
					raycaster = go.GetComponent<ScreenRaycaster>();
				}
			}
			return _instance;
		}
		// Assignments are ignored; _instance is only set by the getter.
		set{}
	}

	void Awake () {
		raycaster = this.gameObject.GetComponent<ScreenRaycaster>();
		DontDestroyOnLoad(this.gameObject);
	}


    public event Action<InputEventArgs> Tap;			// Generic Events
    public event Action<InputEventArgs> Drag;
    public event Action<InputEventArgs> Pinch;
    public event Action<InputEventArgs> Swipe;
    public event Action<InputEventArgs> CustomGesture;
    private bool enableTouches = true; // variable that blocks all touches if it's false

    // UI Events
    public event Action<UIInputEventArgs> UIClick;
    public event Action<UIInputEventArgs> UIPress;
    public event Action<UIInputEventArgs> UIDoubleClick;
    public event Action<UIInputEventArgs> UIPressEnded;
    public event Action<UIInputEventArgs> UIDrag;
    public event Action<UIInputEventArgs> UIDragEnd;
    public event Action<UIInputEventArgs> UIDrop;


    void OnTap(TapGesture gesture){
		if(!enableTouches) return;
       
        // While avoidTouchesInScene is set, a tap is handled as if nothing was hit: it reaches Tap
        // listeners only when NotifyNullTap is true.
        if (gesture.Selection  == null || avoidTouchesInScene)
        {
            Debug.Log("Selection is null. You need a collider to capture the gameobject tapped!");
            if (this.NotifyNullTap)
                if (Tap != null)
                    Tap(new InputEventArgs(gesture));
            return;
        }

        // Taps on UI-layer objects are dropped; such objects report through the UIOn methods
        // instead.
        if (gesture.Selection.layer == LayerMask.NameToLayer("UI")) return;
        
        if (Tap != null) Tap(new InputEventArgs(gesture));
    }

	void OnDrag(DragGesture gesture){
		if(!enableTouches) return;
		
		// Unlike pinch and custom gestures, a drag with no selection is still forwarded, such as a
		// drag across empty space.
		if(gesture.Selection == null) {
			if( Drag != null ) Drag(new InputEventArgs(gesture));
			return;
		}

		if(gesture.Selection.layer == LayerMask.NameToLayer("UI")) return;

		if( Drag != null ) Drag(new InputEventArgs(gesture));
	}
		
	void OnPinch(PinchGesture gesture){
		if(!enableTouches) return;

        Debug.Log("PINCH......");
        if (gesture.Selection == null)
        {
            Debug.Log("Selection is null. You need a collider to capture the gameobject tapped!");
            return;
        }
            
		if(gesture.Selection.layer == LayerMask.NameToLayer("UI")) return;

		if( Pinch != null ) Pinch(new InputEventArgs(gesture));
	}
		
	void OnSwipe(SwipeGesture gesture){
		if(!enableTouches) return;
        Debug.Log("SWIPE....");
        
        // A swipe with no selection is forwarded, as a drag is.
        if (gesture.Selection == null)
        {
            if (Swipe != null) Swipe(new InputEventArgs(gesture));
            Debug.Log("Selection is null. You need a collider to capture the gameobject tapped!");
            return;
        }

        if (gesture.Selection.layer == LayerMask.NameToLayer("UI")) return;
		
		if( Swipe != null ) Swipe(new InputEventArgs(gesture));
	}

	void OnCustomGesture(PointCloudGesture gesture){
		if(!enableTouches) return;

        Debug.Log("CustomGesture....");

        if (gesture.Selection == null)
        {
            return;
        }

        if (gesture.Selection.layer == LayerMask.NameToLayer("UI")) return;

		if( CustomGesture != null ) CustomGesture(new InputEventArgs(gesture));
	}

    void EnableTouchesInScene()
    {
        avoidTouchesInScene = false;
    }

    public void UIOnClick(UIInputEventArgs args){
		Debug.Log("Click on " + args.sender.name);
        avoidTouchesInScene = true;
		if(UIClick!=null) UIClick(args);
        // Clears the flag 0.3 seconds later; each UI event schedules its own call, so after a
        // press at 0 s and a click at 0.2 s the flag is cleared at 0.3 s.
        Invoke("EnableTouchesInScene", 0.3f);
	}

    public void UIOnDoubleClick(UIInputEventArgs args)
    {
        avoidTouchesInScene = true;
        if (UIDoubleClick != null) UIDoubleClick(args);
        Invoke("EnableTouchesInScene", 0.3f);
    }

    public void UIOnPress(UIInputEventArgs args)
    {
        avoidTouchesInScene = true;
        if (UIPress != null) UIPress(args);
        Invoke("EnableTouchesInScene", 0.3f);
    }

    public void UIOnPressEnded(UIInputEventArgs args)
    {
        avoidTouchesInScene = true;
        if (UIPressEnded != null) UIPressEnded(args);
        Invoke("EnableTouchesInScene", 0.3f);
    }

    public void UIOnDrag(UIInputEventArgs args)
    {
        avoidTouchesInScene = true;
        if (UIDrag != null) UIDrag(args);
        Invoke("EnableTouchesInScene", 0.3f);
    }

    public void UIOnDragEnd(UIInputEventArgs args)
    {
        avoidTouchesInScene = true;
        if (UIDragEnd != null) UIDragEnd(args);
        Invoke("EnableTouchesInScene", 0.3f);
    }

    public void UIOnDrop(UIInputEventArgs args)
    {
        avoidTouchesInScene = true;
        if (UIDrop != null) UIDrop(args);
        Invoke("EnableTouchesInScene", 0.3f);
    }
    

	
	/// <summary>
	/// Adds a camera to the raycaster's list only if it is not already there, rebuilding the array
	/// because arrays cannot grow.
	/// </summary>
	public void AddNewCameraForRaycast(Camera newCamera){
		Debug.Log("--- SetNewCamera: "+newCamera.name);
		// if the camera is already in the list we don't add it!
		bool cam_in_list = false;
		for (int i = 0; i < raycaster.Cameras.Length; i++) {
			if(raycaster.Cameras[i] == newCamera){
				cam_in_list = true;
				break;
			}		
		}

		if(!cam_in_list){
			List<Camera> cams = new List<Camera>(raycaster.Cameras);
			cams.Add(newCamera);
			raycaster.Cameras = cams.ToArray();
		}
	}

	/// <summary>
	/// When false, every gesture handler returns at once; the UI methods are unaffected.
	/// </summary>
	public void EnableTouches(bool enable){
		enableTouches = enable;
	}

    private static bool applicationIsQuitting = false;

    void OnApplicationQuit()
    {
        Debug.Log("EXIT");
        applicationIsQuitting = true;
    }
}
