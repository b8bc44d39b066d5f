using UnityEngine;

public class UIEventsLauncher : MonoBehaviour {

	/// <summary>
	/// Tells OnPress whether a release ends a drag or a plain press.
	/// </summary>
	private bool wasDragging = false;
	private GameObject cachedGameObject;
	// Use this for initialization

	void Awake () {
		cachedGameObject = this.gameObject;
	}

	void OnDrag (Vector2 delta){ // delta is the delta move of display coordinates since last frame
		wasDragging = true;
		InputManager.Instance.UIOnDrag(new UIInputEventArgs(cachedGameObject));
	}

	void OnPress(bool pressed){
		// A release after a drag reports DragEnd instead of PressEnded, never both.
		if(!pressed && wasDragging){ // end of drag
			wasDragging = false;
			InputManager.Instance.UIOnDragEnd(new UIInputEventArgs(cachedGameObject));

		}else
		if(!pressed){ // press ended
			InputManager.Instance.UIOnPressEnded(new UIInputEventArgs(cachedGameObject));
		}else{	//press
			InputManager.Instance.UIOnPress(new UIInputEventArgs(cachedGameObject));

		}
	}

	void OnClick(){
		// This event is triggered on some device components or in the Editor
		InputManager.Instance.UIOnClick(new UIInputEventArgs(cachedGameObject));
	}

	void OnDoubleClick(){
		InputManager.Instance.UIOnDoubleClick(new UIInputEventArgs(cachedGameObject));
	}


	/// <summary>
	/// sender is this object; target is the object passed in as the drop target.
	/// </summary>
	void OnDrop(GameObject target){
		InputManager.Instance.UIOnDrop(new UIInputEventArgs(cachedGameObject, target));
	}


}
