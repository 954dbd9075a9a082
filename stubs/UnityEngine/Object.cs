// Stand-in of the Unity engine's object model (objects, game objects, components, behaviours), written from
// the calls that src/, the example and the tests make. It draws nothing; lifecycle and messages run in Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o) => o is null || o.destroyed;

        /// A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && IsNull(this));

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Gives the bare name, unlike Unity, which appends the type in brackets, as in "Player
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        /// Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.DestroyLater(obj);

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Engine.Clone(original, false);
            Transform t = clone is GameObject go ? go.transform : ((Component)(Object)clone).transform;
            t.position = position;
            t.rotation = rotation;
            Engine.ActivateClone(t.gameObject);
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool active = true;

        /// <summary>
        /// Takes any string, unlike Unity, which throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            transform.Attach(this);
            components.Add(transform);
            Engine.Register(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active) return false;
                Transform parent = transform.parentTransform;
                return parent is null ? !isAsset : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (value)
            {
                active = true;
                if (activeInHierarchy) Engine.Activate(this);
            }
            else
            {
                bool was = activeInHierarchy;
                List<MonoBehaviour> leaving = was ? Engine.BehavioursIn(this) : null;
                active = false;
                if (was) Engine.Deactivate(leaving);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !Engine.building)
                Engine.Awaken(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, includeInactive, found);
        }

        /// Calls the named method on every script of this object.
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    received |= Engine.Send(mb, methodName);
            // Reports the missing receiver through Debug.Log, where Unity's default option for
            // SendMessage logs it as an error.
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go) => owner = go;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public virtual bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public bool isActiveAndEnabled => !destroyed && isEnabled && gameObject.activeInHierarchy;

        /// The engine's clock: called once a frame, after Update, on active and enabled behaviours that are
        /// not scripts (animators, audio and video players).
        protected internal virtual void Tick(float deltaTime) { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public override bool enabled
        {
            get { return base.enabled; }
            set
            {
                bool was = base.enabled;
                base.enabled = value;
                if (was != value && awoken && !Engine.building && gameObject.activeInHierarchy)
                    Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }
}
