/*
 * Turns low-level input into game actions. Swipes from InputManager.Instance are classified as up
 * or down by vertical direction and rebroadcast as static events. Protected helpers map key
 * presses from per-player CFPTInputData lists to card indices and call the matching player
 * controller. Start subscribes and OnDestroy unsubscribes, so the handler lives exactly as long as
 * this component.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CFPTInputManager : MonoBehaviour {

	#region fields
    /// <summary>
    /// Searched by GetPlayerController to resolve a PlayerControllerId.
    /// </summary>
    public List<CFPTPlayerController> PlayerControllers;

    /// <summary>
    /// Key bindings per player; a key's position in its list is the card index it triggers.
    /// </summary>
    public List<CFPTInputData> PlayersInputs;

    #endregion

    #region properties
    public bool IsInitialized { get; protected set; }
    #endregion

    #region static fields
    public static event Action<Vector2, InputEventArgs> OnSwipeUp;
    public static event Action<Vector2> OnSwipeDown;
    #endregion
    #region mono methods
    protected virtual void Start () {
        if (InputManager.Instance != null)
        {
            InputManager.Instance.Swipe += InputManager_Instance_Swipe;
        }
    }

    protected virtual void OnDestroy() 
    {
        if (InputManager.Instance != null)
        {
            // Unsubscribing keeps the shared InputManager from calling a destroyed component.
            InputManager.Instance.Swipe -= InputManager_Instance_Swipe;
        }
    }

    protected virtual void Update ()
    {
        if (IsInitialized && Singleton<CFPTGameManagerImpl>.Instance.CurrentGameMode.IsStarted)
        {
        }
    }
    #endregion
    #region methods 
    public virtual void Init(bool forceInit = false)
    {
        // Only the first call, or a forced one, marks the manager initialized.
        if(!IsInitialized || forceInit)
        {
            IsInitialized = true;
        }
    }

    protected virtual void SwipeUp(Vector2 startPos, InputEventArgs gesture)
    {
        if(OnSwipeUp != null)
        {
            OnSwipeUp(startPos, gesture);
        }
    }

    protected virtual void SwipeDown(Vector2 startPos)
    {
        if (OnSwipeDown != null)
        {
            OnSwipeDown(startPos);
        }
    }
    /// <summary>
    /// GetKeyDown is true only on the press frame, so one press plays one card. With PlayCardKeys
    /// [Alpha1, Alpha2, Alpha3], pressing Alpha2 gives index 1 and calls PlayCardByIndex(1). The
    /// break exits only the key loop, so a later data entry for the same player can overwrite the
    /// index.
    /// </summary>
    protected void CheckPlayKeysForPlayer(CFPTPlayerController playerController)
    {
        if (playerController != null)
        {
            PlayerControllerId id = playerController.Id;
            int cardIndex = -1;
            if (PlayersInputs != null && PlayersInputs.Count > 0)
            {
                foreach (CFPTInputData data in PlayersInputs)
                {
                    if (data != null && data.PlayerId == id && data.PlayCardKeys != null)
                    {
                        for (int i = 0, cacheLength = data.PlayCardKeys.Count; i < cacheLength; ++i)
                        {
                            KeyCode key = data.PlayCardKeys[i];
                            if (Input.GetKeyDown(key))
                            {
                                cardIndex = i;
                                break;
                            }
                        }
                    }
                }

                if (cardIndex >= 0 && playerController != null)
                {
                    playerController.PlayCardByIndex(cardIndex);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the play-key check with DiscardCardKeys, calling DiscardCardByIndex with the
    /// position of the first key pressed this frame.
    /// </summary>
    protected void CheckDiscardKeysForPlayer(CFPTPlayerController playerController)
    {
        if (playerController != null)
        {
            PlayerControllerId id = playerController.Id;
            int cardIndex = -1;
            foreach (CFPTInputData data in PlayersInputs)
            {
                if (data != null && data.PlayerId == id && data.DiscardCardKeys != null)
                {
                    for (int i = 0, cacheLength = data.DiscardCardKeys.Count; i < cacheLength; ++i)
                    {
                        KeyCode key = data.DiscardCardKeys[i];
                        if (Input.GetKeyDown(key))
                        {
                            cardIndex = i;
                            break;
                        }
                    }
                }
            }

            if (cardIndex >= 0 && playerController != null)
            {
                playerController.DiscardCardByIndex(cardIndex);
            }
        }
    }

    /// <summary>
    /// Returns the first controller with a matching Id, or null when none matches or the list is
    /// empty.
    /// </summary>
    protected CFPTPlayerController GetPlayerController(PlayerControllerId id)
    {
        CFPTPlayerController playerController = null;
        if(PlayerControllers != null && PlayerControllers.Count > 0)
        {
            foreach(CFPTPlayerController p in PlayerControllers)
            {
                if(p != null && p.Id == id)
                {
                    playerController = p;
                    break;
                }
            }
        }
        return playerController;
    }

    #endregion
    #region events 
    protected virtual void InputManager_Instance_Swipe(InputEventArgs gesture)
    {
        // Ending at or above the start y counts as up, so a purely horizontal swipe is reported as
        // SwipeUp.
        if (gesture.gesture.StartPosition.y <= gesture.gesture.Position.y)
        {
            SwipeUp(gesture.gesture.StartPosition, gesture);
        }
        else
        {
            SwipeDown(gesture.gesture.StartPosition);
        }
    }
    #endregion

    #region extra classes 
    /// <summary>
    /// One player's bindings, serializable so they can be edited in the inspector.
    /// </summary>
    [Serializable]
    public class CFPTInputData
    {
        public PlayerControllerId PlayerId;
        public List<KeyCode> PlayCardKeys;
        public List<KeyCode> DiscardCardKeys;
    }
    #endregion

}
