// Stand-in of the Unity engine's media and rendering side (clips, audio and video players, animator, renderers,
// colliders, camera projection and physics raycasts), written from the calls that src/, the example and the
// tests make. It draws nothing: clips and textures are named blank placeholders; the clocks, the projection
// and the ray tests are real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// A blank audio clip: a name and a length in seconds.
    public class AudioClip : Object
    {
        /// Stand-in: a placeholder clip of the given length.
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    /// Plays its clip on the engine's clock; it stops (and rewinds) at the end of the clip.
    public class AudioSource : Behaviour
    {
        AudioClip currentClip;
        float position;
        bool playing;
        bool paused;
        bool awake;

        public float volume = 1f;
        public bool playOnAwake = true;

        /// Setting a clip stops the source and rewinds it.
        public AudioClip clip
        {
            get { return currentClip; }
            set
            {
                currentClip = value;
                Stop();
            }
        }

        public bool isPlaying => playing;

        /// Position in the clip in seconds, kept within the clip's length.
        public float time
        {
            get { return position; }
            set
            {
                float length = currentClip != null ? currentClip.length : 0f;
                position = value < 0f ? 0f : (value > length ? length : value);
            }
        }

        /// Resumes a paused source; otherwise plays from `time` (from the start if it stands at the end).
        public void Play()
        {
            if (currentClip == null)
                return;
            if (!paused && position >= currentClip.length)
                position = 0f;
            paused = false;
            playing = true;
        }

        public void Pause()
        {
            if (!playing)
                return;
            playing = false;
            paused = true;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            position = 0f;
        }

        protected internal override void Tick(float deltaTime)
        {
            if (!awake)
            {
                awake = true;
                if (playOnAwake && !playing && !paused)
                    Play();
            }
            if (!playing || currentClip == null)
                return;
            position += deltaTime;
            if (position >= currentClip.length - 1e-4f)
                Stop();
        }
    }

    /// A blank placeholder picture: a name and a size in pixels.
    public class Texture : Object
    {
        /// Stand-in: a placeholder texture of the given size.
        public Texture(string name, int width, int height)
        {
            this.name = name;
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }
    }

    public class Texture2D : Texture
    {
        /// Stand-in: a placeholder texture of the given size.
        public Texture2D(string name, int width, int height) : base(name, width, height)
        {
        }
    }

    public class Material : Object
    {
        /// Stand-in: a named placeholder material.
        public Material(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        /// Stand-in: a named placeholder sprite.
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// Plays named states. CrossFade switches at once. Stand-in: a state may carry a length and an animation
    /// event (a method name) that is sent to the object once the state has played that long.
    public class Animator : Behaviour
    {
        class State
        {
            public float length;
            public string eventName;
        }

        readonly Dictionary<string, State> states = new Dictionary<string, State>();
        string state;
        float stateTime;
        bool eventSent;

        /// Stand-in: the state playing now (null before any).
        public string currentState => state;

        /// Stand-in: declares a state, its length in seconds and the method its animation event calls at the end.
        public void AddState(string name, float length, string eventName = null)
        {
            states[name] = new State { length = length, eventName = eventName };
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            state = stateName;
            stateTime = 0f;
            eventSent = false;
        }

        protected internal override void Tick(float deltaTime)
        {
            if (state == null)
                return;
            stateTime += deltaTime;
            State info;
            if (eventSent || !states.TryGetValue(state, out info) || info.eventName == null)
                return;
            if (stateTime >= info.length - 1e-4f)
            {
                eventSent = true;
                gameObject.SendMessage(info.eventName);
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Canvas : Behaviour
    {
    }

    /// A shape that Physics.Raycast can hit.
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// The distance along the ray (its direction normalized) at which it enters this shape in world space.
        /// A ray that starts inside the shape does not hit it, as in Unity.
        internal abstract bool Intersect(Ray ray, out float distance);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public float radius { get; set; } = 0.5f;

        internal override bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            Vector3 scale = transform.lossyScale;
            float largest = Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            float r = radius * largest;
            Vector3 fromCenter = ray.origin - transform.TransformPoint(center);
            float b = Vector3.Dot(fromCenter, ray.direction);
            float c = Vector3.Dot(fromCenter, fromCenter) - r * r;
            if (c <= 0f)
                return false;
            float discriminant = b * b - c;
            if (discriminant < 0f)
                return false;
            float t = -b - (float)Math.Sqrt(discriminant);
            if (t < 0f)
                return false;
            distance = t;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform => collider != null ? collider.transform : null;

        public Vector3 point { get; internal set; }

        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// The nearest enabled collider of an active scene object that the ray enters.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            if (ray.direction.magnitude < 1e-6f)
                return false;
            bool found = false;
            float nearest = float.PositiveInfinity;
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    float distance;
                    if (!collider.enabled || !collider.Intersect(ray, out distance) || distance >= nearest)
                        continue;
                    nearest = distance;
                    found = true;
                    hitInfo = new RaycastHit { collider = collider, point = ray.GetPoint(distance), distance = distance };
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo);
        }
    }

    /// A perspective camera at its transform's position looking along its forward axis. Screen points are in
    /// pixels from the bottom-left corner of Screen.width x Screen.height.
    public class Camera : Behaviour
    {
        /// Vertical field of view in degrees.
        public float fieldOfView { get; set; } = 60f;

        /// The first enabled camera of an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera")
                        continue;
                    foreach (Camera camera in go.GetComponents<Camera>())
                        if (camera.enabled)
                            return camera;
                }
                return null;
            }
        }

        float TanHalfFov => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        static float Aspect => (float)Screen.width / (float)Screen.height;

        /// (x, y) in screen pixels and z the depth along the camera's forward axis in world units.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanHalf = TanHalfFov;
            float ndcX = local.x / (local.z * tanHalf * Aspect);
            float ndcY = local.y / (local.z * tanHalf);
            return new Vector3((ndcX + 1f) * 0.5f * Screen.width, (ndcY + 1f) * 0.5f * Screen.height, local.z);
        }

        /// The ray from the camera through a screen point (z is ignored).
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tanHalf = TanHalfFov;
            float ndcX = 2f * position.x / Screen.width - 1f;
            float ndcY = 2f * position.y / Screen.height - 1f;
            Vector3 local = new Vector3(ndcX * tanHalf * Aspect, ndcY * tanHalf, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip,
        Url
    }

    public enum VideoAudioOutputMode
    {
        None,
        AudioSource,
        Direct,
        APIOnly
    }

    /// A blank video clip: a name, a number of frames and a frame rate.
    public class VideoClip : Object
    {
        /// Stand-in: a placeholder clip of frameCount frames at frameRate frames a second.
        public VideoClip(string name, ulong frameCount, double frameRate)
        {
            this.name = name;
            this.frameCount = frameCount;
            this.frameRate = frameRate;
        }

        public ulong frameCount { get; }

        public double frameRate { get; }

        public double length => frameRate > 0 ? frameCount / frameRate : 0;
    }

    /// Prepares its clip (ready on a later frame), then counts frames at the clip's rate while playing.
    /// `frame` is -1 before it plays and stands at frameCount once the clip has ended.
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        /// Raised when a seek (setting `frame`) has landed.
        public event EventHandler seekCompleted;

        // The pictures of the stand-in's clips are HD.
        const int PictureWidth = 1920;
        const int PictureHeight = 1080;

        VideoClip currentClip;
        bool preparing;
        float prepareRequestedAt;
        bool prepared;
        Texture picture;
        long currentFrame = -1;
        double position;
        bool playing;
        bool paused;
        bool awake;
        readonly Dictionary<ushort, bool> audioTracks = new Dictionary<ushort, bool>();
        readonly Dictionary<ushort, AudioSource> audioTargets = new Dictionary<ushort, AudioSource>();

        public bool playOnAwake = true;
        public VideoSource source = VideoSource.VideoClip;
        public VideoAudioOutputMode audioOutputMode = VideoAudioOutputMode.Direct;

        /// Setting a clip stops the player and leaves it unprepared, before its first frame.
        public VideoClip clip
        {
            get { return currentClip; }
            set
            {
                currentClip = value;
                preparing = false;
                prepared = false;
                picture = null;
                playing = false;
                paused = false;
                currentFrame = -1;
                position = 0;
            }
        }

        public bool isPrepared => prepared;

        public bool isPlaying => playing;

        public bool isPaused => paused;

        public ulong frameCount => currentClip != null ? currentClip.frameCount : 0UL;

        /// The picture the player renders into, once prepared.
        public Texture texture => prepared ? picture : null;

        /// The frame shown; -1 before playback. Setting it seeks there and raises seekCompleted.
        public long frame
        {
            get { return currentFrame; }
            set
            {
                if (currentClip == null)
                    return;
                long last = (long)currentClip.frameCount;
                long target = value < 0 ? 0 : (value > last ? last : value);
                currentFrame = target;
                position = currentClip.frameRate > 0 ? target / currentClip.frameRate : 0;
                if (seekCompleted != null)
                    seekCompleted(this);
            }
        }

        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
            audioTracks[trackIndex] = enabled;
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
            audioTargets[trackIndex] = source;
        }

        /// Starts preparing the clip; isPrepared turns true on a later frame.
        public void Prepare()
        {
            if (currentClip == null || prepared || preparing)
                return;
            preparing = true;
            prepareRequestedAt = Time.time;
        }

        /// Plays (preparing first if needed); a clip that has ended starts over.
        public void Play()
        {
            if (currentClip == null)
                return;
            Prepare();
            if (currentFrame >= (long)currentClip.frameCount)
            {
                currentFrame = 0;
                position = 0;
            }
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            if (currentClip == null)
                return;
            playing = false;
            paused = true;
        }

        protected internal override void Tick(float deltaTime)
        {
            if (!awake)
            {
                awake = true;
                if (playOnAwake && !playing && !paused)
                    Play();
            }
            if (preparing && Time.time > prepareRequestedAt)
            {
                preparing = false;
                prepared = true;
                picture = new Texture(currentClip.name, PictureWidth, PictureHeight);
            }
            if (!playing || !prepared)
                return;
            if (currentFrame < 0)
                position = 0;
            position += deltaTime;
            long last = (long)currentClip.frameCount;
            long reached = currentClip.frameRate > 0 ? (long)Math.Floor(position * currentClip.frameRate + 1e-6) : last;
            if (reached >= last)
            {
                currentFrame = last;
                position = currentClip.length;
                playing = false;
            }
            else
            {
                currentFrame = reached;
            }
        }
    }
}
