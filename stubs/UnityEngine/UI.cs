// Stand-in for Unity's UnityEngine.UI widgets and UnityEngine.EventSystems: the widgets keep plain
// state that the host's view prints; a tap reaches an IPointerDownHandler as a pointer down.
// Selectables are MonoBehaviours, as in Unity, so SendMessage (the host's send) reaches them.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public Sprite sprite;
        public Sprite overrideSprite;
        public Type type;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;

        public void SetIsOnWithoutNotify(bool value)
        {
            isOn = value;
        }
    }

    public class InputField : Selectable
    {
        public string text = "";

        public void SetTextWithoutNotify(string value)
        {
            text = value ?? "";
        }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerPress;
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
