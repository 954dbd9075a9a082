// The host: does what Unity's player does for this app (the host's part) - registers the build's scenes, starts scene 0 and turns typed lines into the phone's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Vuforia;

/// <summary>
/// Configures paths and platform, registers the scenes, then reads commands from standard input
/// until end of input or quit. Each command simulates input, advances frames through Engine, and
/// logs results to Engine.Log.
/// </summary>
static class Program
{
    /// <summary>
    /// These must equal the TrackableName values MainARScene gives its two image targets.
    /// </summary>
    const string WhiteMarker = "ww-image-marker-black-on-white";
    const string BlackMarker = "ww-image-marker-white-on-black";

    /// <summary>
    /// The last main camera seen, and its rotation at the moment it was first seen. gaze none
    /// restores that rotation.
    /// </summary>
    static Camera seenCamera;
    static Quaternion seenCameraRotation;

    /// <summary>
    /// Returns 2 when configuration fails, and 0 on quit or end of input.
    /// </summary>
    static int Main(string[] args)
    {
        if (!Configure(args))
            return 2;

        // Scenes are registered in the order of their numeric name prefixes, and Start is given 0.
        Engine.AddScene("0-Splash", SplashScene.Build);
        Engine.AddScene("1-Loading", LoadingScene.Build);
        Engine.AddScene("2-Main_AR_Scene", MainARScene.Build);
        Engine.AddScene("3-Selfie_Screen", SelfieScene.Build);
        Engine.AddScene("4-FullScreenVideo_Scene", VideoScene.Build);

        Engine.Start(0);
        // Records the starting camera's rotation before any command can turn it.
        NoteCamera();

        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            // A null separator splits on any whitespace, and empty entries are removed, so blank
            // lines are skipped.
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // Only the first word is checked, so "quit" followed by anything still ends the loop.
            if (words[0] == "quit")
                break;
            // The trimmed line is passed along only for the unknown-command message.
            Run(line.Trim(), words);
        }
        return 0;
    }

    static bool Configure(string[] args)
    {
        // The data folder is taken from the first argument, else WW_DATA, else appdata under the
        // current directory. It is made absolute and created if missing.
        string data = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("WW_DATA");
        if (string.IsNullOrEmpty(data))
            data = Path.Combine(Directory.GetCurrentDirectory(), "appdata");
        data = Path.GetFullPath(data);
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;

        string platform = Environment.GetEnvironmentVariable("WW_PLATFORM");
        RuntimePlatform runtimePlatform = RuntimePlatform.Android;
        // Parsing ignores case. Enum.TryParse also accepts numeric strings, so IsDefined rejects
        // numbers that name no platform. An unset WW_PLATFORM keeps Android.
        if (!string.IsNullOrEmpty(platform)
            && !(Enum.TryParse(platform, true, out runtimePlatform) && Enum.IsDefined(runtimePlatform)))
        {
            Console.Error.WriteLine("WW_PLATFORM: unknown platform " + platform + " (one of " + string.Join(", ", Enum.GetNames<RuntimePlatform>()) + ")");
            return false;
        }
        Application.platform = runtimePlatform;

        string dataPath = Environment.GetEnvironmentVariable("WW_DATA_PATH");
        if (!string.IsNullOrEmpty(dataPath))
            Application.dataPath = dataPath;

        string streaming = Environment.GetEnvironmentVariable("WW_STREAMING");
        // Without WW_STREAMING, the path is StreamingAssets beside the host's own binaries, not
        // the data folder.
        if (string.IsNullOrEmpty(streaming))
            streaming = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Application.streamingAssetsPath = streaming;

        // WW_CAMERA=none empties the webcam device list.
        if (Environment.GetEnvironmentVariable("WW_CAMERA") == "none")
            WebCamTexture.devices = new WebCamDevice[0];
        return true;
    }

    static void Run(string line, string[] words)
    {
        // A command is matched on both its word and its word count. Any form that fits no branch,
        // such as wait with a non-number, falls through to "unknown command".
        string command = words[0];
        string arg = words.Length > 1 ? words[1] : null;

        if (command == "wait" && words.Length == 2 && TryNumber(arg, out float seconds))
        {
            Engine.Run(seconds);
            NoteCamera();
        }
        else if (command == "show" && words.Length == 1)
        {
            Show();
        }
        else if (command == "click" && words.Length == 2)
        {
            // Only the first enabled Button on an active object with that name is clicked. A frame
            // still runs when none is found.
            Button button = Live<Button>(arg).FirstOrDefault(b => b.enabled);
            if (button != null)
                button.onClick.Invoke();
            else
                Engine.Log.WriteLine("no active button " + arg);
            Frames(1);
        }
        else if (command == "slide" && words.Length == 3 && TryNumber(words[2], out float value))
        {
            // The slider value is assigned directly. Numbers use invariant culture, so 0.5 parses
            // whatever the machine's locale.
            Slider slider = Live<Slider>(arg).FirstOrDefault();
            if (slider != null)
                slider.value = value;
            else
                Engine.Log.WriteLine("no active slider " + arg);
            Frames(1);
        }
        else if ((command == "press" || command == "release") && words.Length == 2)
        {
            // press and release act on the first active EventTrigger of that name, each with a
            // fresh PointerEventData.
            EventTrigger trigger = Live<EventTrigger>(arg).FirstOrDefault();
            if (trigger == null)
                Engine.Log.WriteLine("no event trigger on " + arg);
            else if (command == "press")
                trigger.OnPointerDown(new PointerEventData());
            else
                trigger.OnPointerUp(new PointerEventData());
            Frames(1);
        }
        else if (command == "tap" && words.Length == 3 && TryNumber(words[1], out float x) && TryNumber(words[2], out float y))
        {
            // A raw screen tap at x, y followed by two frames. The named tap below uses the same
            // two-frame step.
            Input.Touch(new Vector2(x, y));
            Frames(2);
        }
        else if (command == "tap" && words.Length == 2)
        {
            GameObject target = Active(arg);
            Camera camera = Camera.main;
            if (target == null)
                Engine.Log.WriteLine("no active object " + arg);
            else if (camera == null)
                Engine.Log.WriteLine("no main camera");
            else
            {
                // The object's world position is projected through the main camera to the screen
                // point touched, for example a control centred on screen gives the screen's
                // middle.
                Vector3 point = camera.WorldToScreenPoint(target.transform.position);
                Input.Touch(new Vector2(point.x, point.y));
            }
            Frames(2);
        }
        else if ((command == "see" || command == "lose") && words.Length == 2 && (arg == "white" || arg == "black"))
        {
            // The chosen marker name is added to or removed from TrackableBehaviour.InView.
            string marker = arg == "white" ? WhiteMarker : BlackMarker;
            if (command == "see")
                TrackableBehaviour.InView.Add(marker);
            else
                TrackableBehaviour.InView.Remove(marker);
            Frames(1);
        }
        else if (command == "gaze" && words.Length == 2)
        {
            // This runs first, so a camera that became main since the last check has its original
            // rotation saved before it is turned.
            NoteCamera();
            Camera camera = Camera.main;
            GameObject target = arg == "none" ? null : Active(arg);
            if (camera == null)
                Engine.Log.WriteLine("no main camera");
            else if (arg == "none")
                camera.transform.rotation = seenCameraRotation;
            else if (target == null)
                Engine.Log.WriteLine("no active object " + arg);
            else
                camera.transform.rotation = Quaternion.LookRotation(target.transform.position - camera.transform.position);
            Frames(1);
        }
        else if (command == "key" && words.Length == 2 && arg == "escape")
        {
            Input.PressKey(KeyCode.Escape);
            Frames(1);
        }
        else if (command == "turn" && words.Length == 2 && (arg == "landscape" || arg == "portrait"))
        {
            bool landscape = arg == "landscape";
            // Width and height are swapped by side length, so repeating the same turn changes
            // nothing. For example, 1080×1920 becomes 1920×1080 in landscape and returns to
            // 1080×1920 in portrait.
            int longSide = Math.Max(Screen.width, Screen.height);
            int shortSide = Math.Min(Screen.width, Screen.height);
            Screen.orientation = landscape ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
            Screen.width = landscape ? longSide : shortSide;
            Screen.height = landscape ? shortSide : longSide;
            Frames(1);
        }
        else
        {
            Engine.Log.WriteLine("unknown command: " + line);
        }
    }

    static bool TryNumber(string text, out float number)
    {
        // The invariant culture makes "." the decimal point for every command number.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
        // After the frames run, any newly main camera is recorded.
        NoteCamera();
    }

    static void NoteCamera()
    {
        Camera camera = Camera.main;
        // A reference check records a camera only the first time it becomes main, so later
        // rotations made by gaze do not overwrite the saved one.
        if (camera != null && !ReferenceEquals(camera, seenCamera))
        {
            seenCamera = camera;
            seenCameraRotation = camera.transform.rotation;
        }
    }

    static GameObject Active(string name)
    {
        // Returns the first active object with that name. Duplicates beyond the first are ignored.
        return Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    static IEnumerable<T> Live<T>(string name) where T : Component
    {
        // Finds every active object with that name that has a T component, in Engine.Objects
        // order.
        return Engine.Objects
            .Where(go => go.name == name && go.activeInHierarchy)
            .Select(go => go.GetComponent<T>())
            .Where(c => c != null);
    }

    static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        TextWriter log = Engine.Log;
        // The header shows the active scene's name, build index and time to two decimals.
        log.WriteLine("== scene " + scene.name + " (" + scene.buildIndex + ") t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s");
        foreach (GameObject go in Engine.Objects)
        {
            // Printing starts only from active root objects. ShowObject then walks active children
            // depth-first.
            if (go.transform.parent == null && go.activeInHierarchy)
                ShowObject(log, go, 0);
        }
    }

    static void ShowObject(TextWriter log, GameObject go, int depth)
    {
        string summary = Summary(go);
        // Indentation is two spaces per depth. The summary follows after " | " only when it is
        // non-empty.
        log.WriteLine(new string(' ', depth * 2) + go.name + (summary.Length > 0 ? " | " + summary : ""));
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeInHierarchy)
                ShowObject(log, child.gameObject, depth + 1);
        }
    }

    static string Summary(GameObject go)
    {
        List<string> parts = new List<string>();
        foreach (Component component in go.GetComponents<Component>())
        {
            string part = Describe(component);
            if (part != null)
                parts.Add(part);
        }
        Transform transform = go.transform;
        // Position and rotation are listed only when noticeably non-zero, which keeps objects at
        // the origin short.
        if (transform.position.magnitude > 1e-4f)
            parts.Add("pos=" + transform.position);
        if (transform.localEulerAngles.magnitude > 1e-3f)
            parts.Add("rot=" + transform.localEulerAngles);
        return string.Join("; ", parts);
    }

    static string Describe(Component component)
    {
        // A component takes the first case it matches. The MonoBehaviour case sits near the end to
        // catch other scripts, and unmatched components return null, which Summary drops.
        switch (component)
        {
            case Text text:
                return "Text \"" + Escape(text.text) + "\"" + Off(text);
            case Button button:
                return "Button" + Off(button);
            case Slider slider:
                return "Slider value=" + Num(slider.value) + "/" + Num(slider.maxValue) + Off(slider);
            case RawImage image:
                string shown = "RawImage texture=" + Name(image.texture) + " alpha=" + Num(image.color.a) + Off(image);
                if (image.texture is WebCamTexture webCam)
                    shown += "; WebCamTexture " + (webCam.isPlaying ? "playing" : "paused");
                return shown;
            case Animator animator:
                return "Animator state=" + (animator.currentState ?? "none") + Off(animator);
            case AudioSource audio:
                // The state reads "playing" when playing, otherwise "paused" if time has advanced,
                // otherwise "stopped".
                return "AudioSource clip=" + Name(audio.clip) + " t=" + audio.time.ToString("0.00", CultureInfo.InvariantCulture)
                    + " " + (audio.isPlaying ? "playing" : audio.time > 0 ? "paused" : "stopped") + Off(audio);
            case VideoPlayer video:
                return "VideoPlayer clip=" + Name(video.clip) + " frame=" + video.frame + "/" + video.frameCount
                    + " " + (video.isPlaying ? "playing" : video.isPaused ? "paused" : "stopped")
                    + " audio=" + video.audioOutputMode + Off(video);
            case MeshRenderer mesh:
                return "MeshRenderer material=" + Name(mesh.material) + (mesh.enabled ? "" : " disabled");
            case SpriteRenderer sprite:
                return "SpriteRenderer sprite=" + Name(sprite.sprite) + (sprite.enabled ? "" : " disabled");
            case Camera camera:
                return "Camera" + Off(camera);
            case Collider collider:
                return "Collider" + (collider.enabled ? "" : " disabled");
            case LayoutElement layout:
                return "LayoutElement flexibleHeight=" + Num(layout.flexibleHeight) + Off(layout);
            case AspectRatioFitter fitter:
                return "AspectRatioFitter ratio=" + Num(fitter.aspectRatio) + Off(fitter);
            case Canvas canvas:
                return "Canvas" + Off(canvas);
            case VuforiaBehaviour vuforia:
                VuforiaConfiguration config = VuforiaConfiguration.Instance;
                return "VuforiaBehaviour " + (vuforia.enabled ? "enabled" : "disabled")
                    + " load=[" + string.Join(",", config.DatabaseLoad.DataSetsToLoad ?? new string[0]) + "]"
                    + " activate=[" + string.Join(",", config.DatabaseLoad.DataSetsToActivate ?? new string[0]) + "]"
                    + " maxTargets=" + config.Vuforia.MaxSimultaneousImageTargets;
            case VideoBackgroundBehaviour background:
                return "VideoBackgroundBehaviour " + (background.enabled ? "enabled" : "disabled");
            case TrackableBehaviour trackable:
                return "TrackableBehaviour " + trackable.TrackableName + " status=" + trackable.CurrentStatus;
            case MonoBehaviour script:
                return script.GetType().Name + Off(script);
            default:
                return null;
        }
    }

    static string Off(Behaviour behaviour)
    {
        return behaviour.enabled ? "" : " disabled";
    }

    static string Num(float value)
    {
        // Prints up to three decimals and no trailing zeros. For example, 1 becomes "1" and
        // 0.12345 becomes "0.123".
        return value.ToString("0.###", CultureInfo.InvariantCulture);
    }

    static string Name(UnityEngine.Object asset)
    {
        // A null asset prints as "none".
        return asset == null ? "none" : asset.name;
    }

    static string Escape(string text)
    {
        if (text == null)
            return "";
        StringBuilder builder = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            // Newlines become \n, carriage returns are dropped, and quotes are escaped, so each
            // Text stays on one log line inside its quotes.
            if (c == '\n')
                builder.Append("\\n");
            else if (c == '\r')
                continue;
            else if (c == '"')
                builder.Append("\\\"");
            else
                builder.Append(c);
        }
        return builder.ToString();
    }
}
