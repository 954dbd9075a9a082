// Stand-in of the Unity engine's UI (events, graphics, buttons, sliders, layout, event triggers), written from the
// calls that src/, the example and the tests make. It draws nothing: widgets hold their values and run the
// listeners the scene adds.
using System;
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

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }

        internal void CopyListenersTo(UnityEvent other)
        {
            other.listeners.AddRange(listeners);
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
                call(arg0);
        }

        internal void CopyListenersTo(UnityEvent<T0> other)
        {
            other.listeners.AddRange(listeners);
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        static Texture whiteTexture;

        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;

        /// The texture the graphic shows; a plain graphic shows Unity's 4x4 white texture.
        public virtual Texture mainTexture
        {
            get
            {
                if (whiteTexture == null)
                    whiteTexture = new Texture2D("UnityWhite", 4, 4);
                return whiteTexture;
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class RawImage : Graphic
    {
        public Texture texture;

        public override Texture mainTexture => texture;
    }

    public class Selectable : Behaviour
    {
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent clicked = new ButtonClickedEvent();
        // Instantiate copies fields as they are; this tells a copy from the object that made the event.
        WeakReference clickedOwner;

        public Button()
        {
            clickedOwner = new WeakReference(this);
        }

        /// A copy made by Instantiate gets its own event with the original's listeners, as in Unity.
        public ButtonClickedEvent onClick
        {
            get
            {
                if (!ReferenceEquals(clickedOwner.Target, this))
                {
                    ButtonClickedEvent own = new ButtonClickedEvent();
                    clicked.CopyListenersTo(own);
                    clicked = own;
                    clickedOwner = new WeakReference(this);
                }
                return clicked;
            }
            set
            {
                clicked = value;
                clickedOwner = new WeakReference(this);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        float current;
        float min;
        float max = 1f;
        SliderEvent changed = new SliderEvent();
        // Instantiate copies fields as they are; this tells a copy from the object that made the event.
        WeakReference changedOwner;

        public Slider()
        {
            changedOwner = new WeakReference(this);
        }

        /// Kept within [minValue, maxValue]; a change runs onValueChanged with the new value.
        public float value
        {
            get { return current; }
            set { Set(value); }
        }

        /// Changing a bound brings the value back within the range (and reports the change).
        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                Set(current);
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                Set(current);
            }
        }

        /// A copy made by Instantiate gets its own event with the original's listeners, as in Unity.
        public SliderEvent onValueChanged
        {
            get
            {
                if (!ReferenceEquals(changedOwner.Target, this))
                {
                    SliderEvent own = new SliderEvent();
                    changed.CopyListenersTo(own);
                    changed = own;
                    changedOwner = new WeakReference(this);
                }
                return changed;
            }
            set
            {
                changed = value;
                changedOwner = new WeakReference(this);
            }
        }

        void Set(float input)
        {
            float low = Math.Min(min, max);
            float high = Math.Max(min, max);
            float clamped = input < low ? low : (input > high ? high : input);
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
        /// Where the pointer is, in screen pixels from the bottom-left corner.
        public Vector2 position;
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
