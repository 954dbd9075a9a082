// Stand-in of the Unity engine's device side (screen, input, application, player prefs, front camera, local file
// requests), written from the calls that src/, the example and the tests make. It draws nothing: the host sets the
// screen and feeds input; prefs are kept in a real file; the camera gives blank frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    /// The phone's screen. Host: width, height and orientation are set by the host (1080 x 1920 portrait at first).
    public static class Screen
    {
        static int screenWidth = 1080;
        static int screenHeight = 1920;
        static ScreenOrientation screenOrientation = ScreenOrientation.Portrait;

        public static int width
        {
            get { return screenWidth; }
            set { screenWidth = value; }
        }

        public static int height
        {
            get { return screenHeight; }
            set { screenHeight = value; }
        }

        /// Turning to a landscape (portrait) orientation puts the long side across (upright), as the phone's
        /// screen turns with it. AutoRotation leaves the screen as the phone is held.
        public static ScreenOrientation orientation
        {
            get { return screenOrientation; }
            set
            {
                if (value == ScreenOrientation.AutoRotation)
                    return;
                screenOrientation = value;
                bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
                if (landscape == screenWidth < screenHeight)
                {
                    int swap = screenWidth;
                    screenWidth = screenHeight;
                    screenHeight = swap;
                }
            }
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    /// What the phone's touch screen, mouse and keys report this frame. Host: Touch, Click and PressKey put input
    /// into the next frames; the engine calls AdvanceFrame at the end of each frame.
    public static class Input
    {
        class FrameInput
        {
            public readonly List<Touch> touches = new List<Touch>();
            public readonly HashSet<int> buttonsDown = new HashSet<int>();
            public readonly HashSet<int> buttonsUp = new HashSet<int>();
            public readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
            public bool hasMouse;
            public Vector3 mousePosition;
        }

        // [0] is the frame running now (or, between frames, the next one to run); then the ones after it.
        static readonly List<FrameInput> frames = new List<FrameInput>();
        static Vector3 lastMousePosition;

        static FrameInput Ahead(int count)
        {
            while (frames.Count <= count)
                frames.Add(new FrameInput());
            return frames[count];
        }

        static FrameInput Now => frames.Count > 0 ? frames[0] : null;

        /// Host: a finger touches the screen point on the next frame (Began) and lifts on the frame after (Ended).
        /// As on a phone, the touch is also reported as mouse button 0 going down and up there.
        public static void Touch(Vector2 screenPoint)
        {
            FrameInput down = Ahead(0);
            FrameInput up = Ahead(1);
            down.touches.Add(new Touch { position = screenPoint, phase = TouchPhase.Began });
            up.touches.Add(new Touch { position = screenPoint, phase = TouchPhase.Ended });
            Click(screenPoint);
        }

        /// Host: the left mouse button goes down at the screen point on the next frame and up on the frame after.
        public static void Click(Vector2 screenPoint)
        {
            FrameInput down = Ahead(0);
            FrameInput up = Ahead(1);
            down.buttonsDown.Add(0);
            down.hasMouse = true;
            down.mousePosition = screenPoint;
            up.buttonsUp.Add(0);
            up.hasMouse = true;
            up.mousePosition = screenPoint;
        }

        /// Host: the key goes down on the next frame.
        public static void PressKey(KeyCode key)
        {
            Ahead(0).keysDown.Add(key);
        }

        /// Called by the engine at the end of each frame: that frame's input is used up.
        internal static void AdvanceFrame()
        {
            if (frames.Count == 0)
                return;
            if (frames[0].hasMouse)
                lastMousePosition = frames[0].mousePosition;
            frames.RemoveAt(0);
        }

        public static bool GetMouseButtonDown(int button)
        {
            FrameInput now = Now;
            return now != null && now.buttonsDown.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            FrameInput now = Now;
            return now != null && now.buttonsUp.Contains(button);
        }

        public static Vector3 mousePosition
        {
            get
            {
                FrameInput now = Now;
                return now != null && now.hasMouse ? now.mousePosition : lastMousePosition;
            }
        }

        public static int touchCount
        {
            get
            {
                FrameInput now = Now;
                return now != null ? now.touches.Count : 0;
            }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
                throw new ArgumentException("Index out of bounds.");
            return Now.touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            FrameInput now = Now;
            return now != null && now.keysDown.Contains(key);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    /// The app on the phone. Host: platform and the paths are settable; by default an Android app whose
    /// persistent data and streaming assets are the folders "appdata" and "StreamingAssets" of the current directory.
    public static class Application
    {
        static RuntimePlatform currentPlatform = RuntimePlatform.Android;
        static string appDataPath = "/data/app/com.quiz.ar/base.apk";
        static string persistentPath;
        static string streamingPath;

        public static RuntimePlatform platform
        {
            get { return currentPlatform; }
            set { currentPlatform = value; }
        }

        public static string dataPath
        {
            get { return appDataPath; }
            set { appDataPath = value; }
        }

        public static string persistentDataPath
        {
            get { return persistentPath ?? Path.Combine(Directory.GetCurrentDirectory(), "appdata"); }
            set { persistentPath = value; }
        }

        public static string streamingAssetsPath
        {
            get { return streamingPath ?? Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets"); }
            set { streamingPath = value; }
        }

        public static bool runInBackground { get; set; }

        /// The stand-in phone prints the address it would open.
        public static void OpenURL(string url)
        {
            Engine.Log.WriteLine("OpenURL: " + url);
        }
    }

    /// Preferences kept in <persistentDataPath>/playerprefs.txt, one "key TAB type TAB value" line each (tabs, line
    /// breaks and backslashes escaped). Read on first use (and again when persistentDataPath changes); the file is
    /// rewritten on each change.
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        const string StringType = "string";
        const string IntType = "int";

        struct Entry
        {
            public string type;
            public string value;
        }

        static Dictionary<string, Entry> entries;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        static Dictionary<string, Entry> Entries
        {
            get
            {
                string path = FilePath;
                if (entries == null || loadedFrom != path)
                {
                    entries = Load(path);
                    loadedFrom = path;
                }
                return entries;
            }
        }

        public static bool HasKey(string key)
        {
            return Entries.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            Entry entry;
            if (Entries.TryGetValue(key, out entry) && entry.type == StringType)
                return entry.value;
            return "";
        }

        public static int GetInt(string key)
        {
            Entry entry;
            int value;
            if (Entries.TryGetValue(key, out entry) && entry.type == IntType
                && int.TryParse(entry.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return 0;
        }

        public static void SetString(string key, string value)
        {
            Entries[key] = new Entry { type = StringType, value = value ?? "" };
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Entries[key] = new Entry { type = IntType, value = value.ToString(CultureInfo.InvariantCulture) };
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (Entries.Remove(key))
                Save();
        }

        /// Writes every preference to the file.
        static void Save()
        {
            Dictionary<string, Entry> all = Entries;
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, Entry> pair in all)
                text.Append(Escape(pair.Key)).Append('\t').Append(pair.Value.type).Append('\t').Append(Escape(pair.Value.value)).Append('\n');
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
        }

        static Dictionary<string, Entry> Load(string path)
        {
            Dictionary<string, Entry> loaded = new Dictionary<string, Entry>();
            if (!File.Exists(path))
                return loaded;
            foreach (string line in File.ReadAllText(path, Encoding.UTF8).Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3 || (parts[1] != StringType && parts[1] != IntType))
                    continue;
                loaded[Unescape(parts[0])] = new Entry { type = parts[1], value = Unescape(parts[2]) };
            }
            return loaded;
        }

        static string Escape(string text)
        {
            StringBuilder escaped = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c == '\\') escaped.Append("\\\\");
                else if (c == '\t') escaped.Append("\\t");
                else if (c == '\n') escaped.Append("\\n");
                else if (c == '\r') escaped.Append("\\r");
                else escaped.Append(c);
            }
            return escaped.ToString();
        }

        static string Unescape(string text)
        {
            StringBuilder plain = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c != '\\' || i + 1 == text.Length)
                {
                    plain.Append(c);
                    continue;
                }
                char next = text[++i];
                if (next == 't') plain.Append('\t');
                else if (next == 'n') plain.Append('\n');
                else if (next == 'r') plain.Append('\r');
                else plain.Append(next);
            }
            return plain.ToString();
        }
    }

    public struct WebCamDevice
    {
        internal WebCamDevice(string name, bool isFrontFacing)
        {
            this.name = name;
            this.isFrontFacing = isFrontFacing;
        }

        public string name { get; }

        public bool isFrontFacing { get; }
    }

    /// The phone's camera feed. The stand-in phone has one front camera, "Front Camera", unless the host takes it
    /// away; it gives upright, unmirrored blank frames of the requested size.
    public class WebCamTexture : Texture
    {
        const string FrontCamera = "Front Camera";

        bool playing;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
            : base(deviceName, requestedWidth, requestedHeight)
        {
        }

        /// Host: the phone's cameras; none for a phone without a camera.
        public static WebCamDevice[] devices { get; set; } = { new WebCamDevice(FrontCamera, true) };

        public bool isPlaying => playing;

        public bool videoVerticallyMirrored => false;

        public int videoRotationAngle => 0;

        /// Starts the camera; a name that is not one of the devices opens nothing.
        public void Play()
        {
            foreach (WebCamDevice device in devices)
            {
                if (device.name == name)
                {
                    playing = true;
                    return;
                }
            }
            Debug.Log("Cannot find camera device " + name);
        }

        public void Pause()
        {
            playing = false;
        }

        public void Stop()
        {
            playing = false;
        }

        /// The current frame: blank (opaque black), width x height pixels.
        public Color[] GetPixels()
        {
            Color[] pixels = new Color[width * height];
            Color black = new Color(0f, 0f, 0f, 1f);
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = black;
            return pixels;
        }
    }

    /// Reads a local file (a path or a file:// URL). The stand-in phone has no network.
    public class WWW
    {
        byte[] content;

        public WWW(string url)
        {
            this.url = url;
            string path = url;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                Uri uri;
                path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.LocalPath : url.Substring("file:".Length);
            }
            else if (url.Contains("://"))
            {
                error = "Cannot connect to destination host";
                content = new byte[0];
                return;
            }
            try
            {
                content = File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                error = "Couldn't open file " + path;
                content = new byte[0];
            }
        }

        public string url { get; }

        public bool isDone => true;

        /// null when the file was read.
        public string error { get; }

        public byte[] bytes => content;
    }
}
