// Stand-in for Unity's UI (UnityEngine.UI, .Events, .EventSystems): the widgets as plain values;
// the host hands pointer events to the handlers on an object.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke() { if (calls != null) calls(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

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
        public float fillAmount = 1;
    }

    public class Button : Behaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
    }

    public class Toggle : Behaviour, IPointerClickHandler
    {
        public bool isOn;
        public ToggleGroup group;
        /// <summary>
        /// This only flips isOn and never looks at group, whereas in Unity a ToggleGroup turns its
        /// other members off and can refuse to switch this one off.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { isOn = !isOn; }
    }

    public class ToggleGroup : Behaviour
    {
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
