// Helpers that build what a Unity scene would hold: objects, UI widgets and blank placeholder assets (the host's part).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Static helpers that stand in for building a scene. Obj makes the GameObject and the widget
/// helpers use it, so each widget gets its own new object under the given parent with one component
/// added.
/// </summary>
static class Kit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the scene root.
        if (parent != null)
            go.transform.parent = parent;
        // Objects start active, so SetActive is called only when an inactive object is asked for.
        if (!active)
            go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static UnityEngine.UI.Button Button(string name, Transform parent, UnityAction onClick)
    {
        UnityEngine.UI.Button button = Obj(name, parent).AddComponent<UnityEngine.UI.Button>();
        // With a null listener the button has no handler yet; VideoScene relies on this to wire
        // HomeButton after it adds the handler component.
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    public static UnityEngine.UI.Slider Slider(string name, Transform parent, float value, float max, UnityAction<float> onChanged)
    {
        UnityEngine.UI.Slider slider = Obj(name, parent).AddComponent<UnityEngine.UI.Slider>();
        // The range is set before the value, so the value is placed against the new maximum;
        // VideoScene passes 0 within 0 to 1000.
        slider.maxValue = max;
        slider.value = value;
        if (onChanged != null)
            slider.onValueChanged.AddListener(onChanged);
        return slider;
    }

    /// <summary>
    /// The asset helpers only construct blank placeholders from a name and a size; Tex defaults to
    /// 256 x 256.
    /// </summary>
    public static AudioClip Audio(string name, float seconds)
    {
        return new AudioClip(name, seconds);
    }

    public static VideoClip Video(string name, ulong frames, double fps = 30)
    {
        return new VideoClip(name, frames, fps);
    }

    public static Material Mat(string name)
    {
        return new Material(name);
    }

    public static UnityEngine.Sprite Sprite(string name)
    {
        return new UnityEngine.Sprite(name);
    }

    public static Texture2D Tex(string name, int w = 256, int h = 256)
    {
        return new Texture2D(name, w, h);
    }
}
