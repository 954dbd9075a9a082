// Stand-in of the Unity engine's UI (events, graphics, buttons, sliders, layout, event triggers), written from the
// calls that src/, the example and the tests make. It draws nothing: widgets hold their values and run the
// listeners the scene adds.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// Listeners run in the order they were added; a listener added or removed while the event runs takes effect
    /// from the next Invoke.
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class RawImage : Graphic
    {
        public Texture texture;

        public Texture mainTexture => texture;
    }

    public class Selectable : Behaviour
    {
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        float current;
        float max = 1f;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        /// Kept within [0, maxValue]; a change runs onValueChanged with the new value.
        public float value
        {
            get { return current; }
            set { Set(value); }
        }

        /// Lowering the maximum brings the value back within the range (and reports the change).
        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                Set(current);
            }
        }

        void Set(float input)
        {
            float clamped = input < 0f ? 0f : (input > max ? max : input);
            if (clamped == current)
                return;
            current = clamped;
            onValueChanged.Invoke(current);
        }
    }

    public class LayoutElement : Behaviour
    {
        public float flexibleHeight = -1f;
    }

    public class AspectRatioFitter : Behaviour
    {
        public float aspectRatio = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    /// The pointer that pressed or released a control.
    public class PointerEventData
    {
    }

    /// A script base that receives pointer presses and releases on its object. Scripts override the handlers;
    /// a trigger with no entries does nothing on its own.
    public class EventTrigger : MonoBehaviour
    {
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
