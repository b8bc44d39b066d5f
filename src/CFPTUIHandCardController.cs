using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Playing card for the user. It'll have behaviour in this class 
/// </summary>
public class CFPTUIHandCardController : CFPTUICardController
{
    /// <summary>
    /// Control of the user inputs
    /// </summary>
    public bool ListenInputs = true;

    /// <summary>
    /// Swipe-up play is off unless enabled in the inspector, while swipe-down discard is on by
    /// default.
    /// </summary>
    public bool ListenSwipeUp;

    public bool ListenSwipeDown = true;

    /// <summary>
    /// Area where the card can be dropped to use it 
    /// </summary>
    public RectTransform DropLimits;

    /// <summary>
    ///  Gesture controller component
    /// </summary>
    public CFPTDragGestureController gestureController;

    /// <summary>
    /// Card details information
    /// </summary>
    public CFPTUICardShortDetailsController CardDetailsContainer;

    /// <summary>
    /// Effect to show when the player drops a card into the board 
    /// </summary>
    public CFPTUICardDropEffectController DropEffectControllerPrefab;

    /// <summary>
    /// Bind events
    /// </summary>
    protected override void BindEvents()
    {
        base.BindEvents();
        // The input and drag events are static, so every hand card receives every gesture and must
        // filter for itself.
        CFPTInputManager.OnSwipeUp += CFPTInputManager_OnSwipeUp;
        CFPTInputManager.OnSwipeDown += CFPTInputManager_OnSwipeDown;
        CFPTDragGestureController.OnDrop += CFPTDragGestureController_OnDrop;
        CFPTDragGestureController.OnMoving += CFPTDragGestureController_OnMoving;
        CFPTDragGestureController.OnLongTouch += CFPTDragGestureController_OnLongTouch;
    }

    /// <summary>
    /// Unbind events
    /// </summary>
    protected override void UnBindEvents()
    {
        // These must mirror the bindings in BindEvents, or a destroyed card would stay subscribed
        // to the static events.
        CFPTInputManager.OnSwipeUp -= CFPTInputManager_OnSwipeUp;
        CFPTInputManager.OnSwipeDown -= CFPTInputManager_OnSwipeDown;
        CFPTDragGestureController.OnDrop -= CFPTDragGestureController_OnDrop;
        CFPTDragGestureController.OnMoving -= CFPTDragGestureController_OnMoving;
        CFPTDragGestureController.OnLongTouch -= CFPTDragGestureController_OnLongTouch;
        base.UnBindEvents();
    }

    /// <summary>
    /// Load controllers
    /// </summary>
    protected override void LoadControllers()
    {
        base.LoadControllers();
    }

    /// <summary>
    /// Initialize controllers
    /// </summary>
    protected override void InitControllers()
    {
        base.InitControllers();
        if (gestureController != null)
        {
            // The drag gesture starts disabled and is switched off again whenever the details
            // panel is dismissed.
            gestureController.SetEnable(false);
        }
        ShowCard();
    }

    /// <summary>
    /// Refresh controllers
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
    }

    /// <summary>
    /// Custom update methods to deal with user inputs
    /// </summary>
    protected void Update()
    {
        RefreshColor();
        // Releasing the mouse or ending or cancelling the first touch hides the card details, so
        // the long-press preview lasts only while the finger is down.
        if (Input.GetMouseButtonUp(0))
        {
            CancelTouch();
        }
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
            {
                CancelTouch();
            }
        }
    }

    /// <summary>
    /// Refresh card color depending on the card state and availability
    /// </summary>
    protected void RefreshColor()
    {
        // Skips recoloring until the card has its player and data, which avoids null access before
        // the first game card is set.
        if (GameCard != null && GameCard.PlayerController != null && GameCard.CardData != null)
        {
            if (GameCard.State == CFPTGameCardState.Played)
            {
                // Played cards are dimmed darker than unplayable ones so the two states can be
                // told apart.
                CardImage.color = new Color(0.3f, 0.3f, 0.3f, 1f);
            }
            else
            {
                if (!CanPlayCard())
                {
                    CardImage.color = Color.grey;
                }
                else
                {
                    CardImage.color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Play current game card from player and add it as a new renderer component
    /// </summary>
    protected virtual void PlayCard()
    {
        if (CanPlayCard())
        {
            // Play is refused silently when CanPlayCard is false, so the drop effect and hiding
            // only happen for a successful play.
            GameCard.PlayerController.PlayCard(GameCard.CardId, 0f);

            if (DropEffectControllerPrefab != null)
            {
                CFPTUICardDropEffectController controller = Instantiate(DropEffectControllerPrefab);
                controller.transform.position = this.transform.position;
                // The effect is parented to the root so it is not hidden or moved along with the
                // card.
                controller.transform.SetParent(this.GetComponent<RectTransform>().root);
                controller.GameCard = GameCard;
                controller.Init(true);
            }
            if(HideCardOnPlay)
            {
                HideCard();
            }
        }
    }

    protected virtual void DiscardCard()
    {
        GameCard.PlayerController.DiscardCard(GameCard.CardId, false);
    }

    /// <summary>
    /// Determine if current game card can be used
    /// </summary>
    /// <returns></returns>
    protected bool CanPlayCard()
    {
        // Assumes a non-null GameCard always has a PlayerController.
        return (GameCard != null) && GameCard.PlayerController.CanPlayCard(GameCard, false);
    }

    /// <summary>
    /// Check if the given position is in drop area
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    protected bool IsCorrectDropPosition(Vector3 position)
    {
        // With no DropLimits set, any position counts as a valid drop.
        bool isCorrect = true;

        if (DropLimits != null)
        {
            Vector3[] v = new Vector3[4];
            DropLimits.GetWorldCorners(v);
            // Corner 0 is bottom-left and corner 2 is top-right, so their difference gives the
            // rect size in world units.
            var r = new Rect(v[0], v[2] - v[0]);
            // A card is played only when released inside DropLimits, e.g. the board above the
            // hand strip.
            isCorrect = r.Contains(position);
        }

        return isCorrect;
    }

    /// <summary>
    /// Called when a swipe up is done
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="gesture"></param>
    protected virtual void CFPTInputManager_OnSwipeUp(Vector2 startPos, InputEventArgs gesture)
    {
        if (ListenInputs && ListenSwipeUp)
        {
            // When the gesture picked this card, it plays directly; otherwise the swipe start must
            // lie within 70 units horizontally of the card.
            if (gesture != null && gesture.gesture.Selection != null && gesture.gesture.Selection.Equals(gameObject)) 
            {
                PlayCard();
            }
            else
            {
                RectTransform objectRectTransform = GetComponent<RectTransform>();
                float rightTresholdPosition = objectRectTransform.position.x + 70;
                float leftTresholdPosition = objectRectTransform.position.x - 70;

                // Example: a card at x = 300 accepts swipes that start between x = 230 and x =
                // 370; neighbouring cards closer than 140 units apart can both react.
                if (startPos.x <= rightTresholdPosition && startPos.x >= leftTresholdPosition)
                {
                    PlayCard();
                }
            }
        }
    }

    protected virtual void CFPTInputManager_OnSwipeDown(Vector2 startPos)
    {
        if (ListenInputs && ListenSwipeDown)
        {            
            RectTransform objectRectTransform = GetComponent<RectTransform>();
            float rightTresholdPosition = objectRectTransform.position.x + 70;
            float leftTresholdPosition = objectRectTransform.position.x - 70;

            // Uses the same 70-unit horizontal band as swipe up, and discards without checking
            // whether the card can be played.
            if (startPos.x <= rightTresholdPosition && startPos.x >= leftTresholdPosition)
            {
                DiscardCard();
            }
        }
    }

    /// <summary>
    /// Called when a drop is done
    /// </summary>
    /// <param name="target"></param>
    /// <param name="position"></param>
    protected virtual void CFPTDragGestureController_OnDrop(Transform target, Vector3 position)
    {
        if (ListenInputs)
        {
            if (target != null)
            {
                CFPTUIHandCardController handCardController = target.gameObject.GetComponent<CFPTUIHandCardController>();
                // Only the card that was dragged reacts to the drop, since every hand card
                // receives the static event.
                if (handCardController != null && handCardController.Equals(this))
                {
                    if (IsCorrectDropPosition(position))
                    {
                        PlayCard();
                    }                    
                }
            }

            // The details panel is hidden on any drop, including drops of other cards.
            if (CardDetailsContainer != null)
            {
                CardDetailsContainer.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called when it's moving
    /// </summary>
    /// <param name="target"></param>
    /// <param name="position"></param>
    protected virtual void CFPTDragGestureController_OnMoving(Transform target, Vector3 position)
    {
        if (ListenInputs)
        {
            if (CardDetailsContainer != null)
            {
                CardDetailsContainer.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called when a long press is done
    /// </summary>
    /// <param name="target"></param>
    /// <param name="gesture"></param>
    /// <param name="position"></param>
    protected virtual void CFPTDragGestureController_OnLongTouch(Transform target, LongPressGesture gesture, Vector3 position)
    {
        if(ListenInputs)
        {
            // Only the long-pressed card opens its details, and the panel is refilled with this
            // card's id before being shown.
            if (target == transform && CardDetailsContainer != null)
            {
                CardDetailsContainer.CardId = cardData.Id;
                CardDetailsContainer.Init(true);
                CardDetailsContainer.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Deactivate card details
    /// </summary>
    protected virtual void CancelTouch()
    {
        if (CardDetailsContainer != null)
        {
            // The gesture is disabled only if the details were actually open when the touch ended.
            if (CardDetailsContainer.gameObject.activeInHierarchy && gestureController != null)
            {
                gestureController.SetEnable(false);
            }
            CardDetailsContainer.gameObject.SetActive(false);
        }
    }
}
