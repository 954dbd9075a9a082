// Stand-in of the Unity engine's player loop: scenes, frames of simulated time, lifecycle messages, coroutines,
// Instantiate and Destroy. Written from the calls that src/, the example and the tests make; it draws nothing.
// Engine is the host's side: the example registers the build's scenes, starts one and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances the clock by this fixed step, so Time.time counts frames times 0.02
        /// seconds; Unity measures each frame's real duration instead.
        /// </summary>
        public const float FrameTime = 0.02f;

        public static TextWriter Log = Console.Out;

        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static int activeScene = -1;
        static int pendingScene = -1;
        static long frameCount;

        internal static bool building;

        internal static float time => (float)(frameCount * (double)FrameTime);

        public static void AddScene(string name, Action build) =>
            scenes.Add(new KeyValuePair<string, Action>(name, build));

        public static void ClearScenes() => scenes.Clear();

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.Key == name);

        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].Key : null;

        internal static int ActiveScene => activeScene;

        /// Starts the app at a scene of the build, with the clock at zero.
        public static void Start(int buildIndex = 0)
        {
            frameCount = 0;
            pendingScene = -1;
            LoadNow(buildIndex);
        }

        internal static void RequestLoad(int buildIndex, string label)
        {
            if (buildIndex < 0 || buildIndex >= scenes.Count)
            {
                Debug.Log("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = buildIndex;
        }

        static void LoadNow(int buildIndex)
        {
            foreach (GameObject go in Objects)
                if (go.transform.parent is null) DestroyNow(go);
            foreach (GameObject go in objects)
                go.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            activeScene = buildIndex;
            building = true;
            try
            {
                scenes[buildIndex].Value();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent is null && go.activeInHierarchy) Activate(go);
        }

        public static void Run(float seconds)
        {
            long frames = (long)Math.Round(seconds / FrameTime);
            for (long i = 0; i < frames; i++) Frame();
        }

        /// One frame: Start, FixedUpdate, Update, the clocks, the coroutines, the Destroys, a requested scene load.
        public static void Frame()
        {
            frameCount++;
            RunStarts();
            // FixedUpdate runs exactly once per frame here, on the same fixed step as Update;
            // Unity may run it zero or several times in one frame, depending on the time that has
            // passed.
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.started && mb.isActiveAndEnabled) Send(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (!mb.isActiveAndEnabled) continue;
                if (!mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
                if (mb.isActiveAndEnabled) Send(mb, "Update");
            }
            foreach (GameObject go in Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is Behaviour b && !(c is MonoBehaviour) && b.isActiveAndEnabled) b.Tick(FrameTime);
            StepCoroutines();
            FlushDestroys();
            Input.AdvanceFrame();
            if (pendingScene >= 0)
            {
                int next = pendingScene;
                pendingScene = -1;
                LoadNow(next);
            }
        }

        static void RunStarts()
        {
            for (int round = 0; round < 16; round++)
            {
                List<MonoBehaviour> waiting = LiveBehaviours().FindAll(mb => !mb.started && mb.isActiveAndEnabled);
                if (waiting.Count == 0) return;
                foreach (MonoBehaviour mb in waiting)
                {
                    if (mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        /// Live objects of the active scene (prefab assets and destroyed objects left out), in creation order.
        public static IEnumerable<GameObject> Objects
        {
            get
            {
                List<GameObject> live = new List<GameObject>();
                foreach (GameObject go in objects)
                    if (!go.destroyed && !RootOf(go).isAsset) live.Add(go);
                return live;
            }
        }

        static GameObject RootOf(GameObject go)
        {
            Transform t = go.transform;
            while (!(t.parentTransform is null)) t = t.parentTransform;
            return t.gameObject;
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && !mb.destroyed) all.Add(mb);
            return all;
        }

        internal static void Register(GameObject go) => objects.Add(go);

        /// A prefab asset: never active in the scene, no messages; Instantiate makes live copies of it.
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        // ---- messages ----

        /// Calls a method by name, whatever its access; a script's exception is printed and the frame goes on.
        internal static bool Send(MonoBehaviour mb, string method)
        {
            MethodInfo info = FindMessage(mb.GetType(), method);
            if (info == null) return false;
            try
            {
                info.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Log.WriteLine(inner.GetType().Name + ": " + inner.Message + " (" + mb.GetType().Name + "." + method + ")");
            }
            return true;
        }

        static MethodInfo FindMessage(Type type, string method)
        {
            string key = type.FullName + "." + method;
            if (messages.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            messages[key] = found;
            return found;
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        /// Awake (once) and OnEnable for the scripts of a hierarchy that has just become active.
        internal static void Activate(GameObject go)
        {
            if (building) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(false))
            {
                if (!mb.gameObject.activeInHierarchy || mb.destroyed) continue;
                if (!mb.awoken) Awaken(mb);
                else if (mb.enabled) Send(mb, "OnEnable");
            }
        }

        /// The awoken scripts of an active hierarchy, taken before it goes inactive.
        internal static List<MonoBehaviour> BehavioursIn(GameObject go)
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(false))
                if (mb.awoken) found.Add(mb);
            return found;
        }

        /// OnDisable for the scripts that were active; their coroutines stop, as in Unity.
        internal static void Deactivate(List<MonoBehaviour> leaving)
        {
            if (building) return;
            foreach (MonoBehaviour mb in leaving)
            {
                StopCoroutines(mb);
                if (mb.enabled && !mb.destroyed) Send(mb, "OnDisable");
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, owner)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            c.lastStep = frameCount;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Log.WriteLine(e.GetType().Name + ": " + e.Message + " (coroutine of " + c.owner.GetType().Name + ")");
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            c.waitFor = c.routine.Current;
            if (c.waitFor is WaitForSeconds wait) c.resumeAt = time + wait.seconds;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.lastStep == frameCount) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (c.waitFor is WaitForSeconds && time + 1e-4 < c.resumeAt) continue;
                if (c.waitFor is Coroutine inner && !inner.done) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Destroy and Instantiate ----

        internal static void DestroyLater(Object obj)
        {
            if (obj) toDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            foreach (Object obj in toDestroy.ToArray())
            {
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Component c && !c.destroyed) DestroyComponent(c);
                else obj.destroyed = true;
            }
            toDestroy.Clear();
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            List<MonoBehaviour> awoken = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                if (mb.awoken) awoken.Add(mb);
            if (go.activeInHierarchy) Deactivate(BehavioursIn(go));
            foreach (MonoBehaviour mb in awoken)
            {
                StopCoroutines(mb);
                Send(mb, "OnDestroy");
            }
            MarkDestroyed(go);
            go.transform.Link(null);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                StopCoroutines(mb);
                if (mb.isActiveAndEnabled) Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        /// A copy of a whole hierarchy with its components and field values; references to objects inside the
        /// copied hierarchy point to their copies. The copy's root is named "name(Clone)", as in Unity.
        internal static T Clone<T>(T original, bool activate = true) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> copies = new List<Component>();
            GameObject root = CloneObject(source, null, map, copies);
            root.name = source.name + "(Clone)";
            Transform t = root.transform;
            t.localPosition = source.transform.position;
            t.localRotation = source.transform.rotation;
            t.localScale = source.transform.lossyScale;
            foreach (Component copy in copies) Remap(copy, map);
            if (activate) ActivateClone(root);
            return (T)map[original];
        }

        internal static void ActivateClone(GameObject root)
        {
            if (root.activeInHierarchy) Activate(root);
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.Link(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)c.ShallowCopy();
                cc.Attach(copy);
                if (cc is MonoBehaviour mb)
                {
                    mb.awoken = false;
                    mb.started = false;
                }
                copy.components.Add(cc);
                copies.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                CloneObject(child.gameObject, copy.transform, map, copies);
            return copy;
        }

        static void Remap(Component copy, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(copy) is Object o && map.TryGetValue(o, out Object mapped))
                        f.SetValue(copy, mapped);
        }
    }

    public static class Time
    {
        public static float time => Engine.time;

        /// <summary>
        /// Always FrameTime in this stub, unlike Unity, where it is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
    }

    public static class Debug
    {
        /// <summary>
        /// Writes the message as a line to Engine.Log, which is the process console unless the host
        /// replaces it, rather than to Unity's console window.
        /// </summary>
        public static void Log(object message) => Engine.Log.WriteLine(message);
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal float resumeAt;
        internal long lastStep;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Has no members in this stub, unlike Unity's AsyncOperation, which reports progress and
    /// isDone and has allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Carries only a name and a build index in this stub; Unity's Scene also has members such as
    /// path and isLoaded.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// Loads happen at the end of the frame: every object of the scene is destroyed, then the new one is built.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestLoad(Engine.SceneIndex(sceneName), sceneName);

        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex, sceneBuildIndex.ToString());

        /// <summary>
        /// Loads exactly as LoadScene does, at the end of the current frame, rather than over later
        /// frames as in Unity; the operation it returns reports nothing.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() =>
            new Scene { name = Engine.SceneName(Engine.ActiveScene), buildIndex = Engine.ActiveScene };
    }
}
