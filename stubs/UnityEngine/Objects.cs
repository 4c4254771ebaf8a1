// Stand-in for the Unity engine (not Unity itself): its objects, components, transforms and
// MonoBehaviour messages, with only the members that src/ and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        /// <summary>Takes effect at the end of the frame; null is ignored.</summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued here, so passing a component does nothing in this stub,
            // whereas Unity removes that component from its object.
            if (obj is GameObject go) Engine.toDestroy.Add(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // This stub marks the top of the hierarchy as kept even when the target is a child,
            // whereas Unity only accepts root objects (or components on them) and leaves a child
            // unmarked with a warning.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Live().SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject can be cloned here: passing a component fails the cast and throws,
            // whereas Unity clones the component's whole object and returns the matching
            // component.
            return (T)(Object)((GameObject)(Object)original).Copy(parent);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        private bool active = true;
        private readonly bool asset;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) : this(name, false, components) { }

        /// <summary>An asset belongs to no scene: nothing finds or updates it.</summary>
        internal GameObject(string name, bool asset, params Type[] components)
        {
            this.name = name;
            this.asset = asset;
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            if (!asset) Engine.objects.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        private Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !asset)
            {
                Engine.behaviours.Add(mb);
                if (activeInHierarchy) mb.Awake();
            }
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component AddComponent(Type t)
        {
            return Attach((Component)Activator.CreateInstance(t));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>This object first, then its children depth-first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            // Only Awake is sent here, and only when the object ends up active in the hierarchy;
            // this stub never sends the OnEnable and OnDisable messages that Unity sends on
            // activation and deactivation.
            active = value;
            if (activeInHierarchy)
                foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>()) mb.Awake();
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(o => o.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Live().FirstOrDefault(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(o => o.tag == tag).ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            return new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
        }

        /// <summary>A copy with its children and components, field values copied, in the active scene.</summary>
        internal GameObject Copy(Transform parent)
        {
            GameObject go = CopyTree(parent);
            go.name = name + "(Clone)";
            if (go.activeInHierarchy)
                foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) mb.Awake();
            return go;
        }

        private GameObject CopyTree(Transform parent)
        {
            GameObject go = new GameObject(name, false, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = tag;
            go.active = active;
            go.transform.CopyLocal(transform, parent);
            foreach (Component c in components)
                if (!(c is Transform)) go.components.Add(c.CloneFor(go));
            foreach (Transform child in transform.children) child.gameObject.CopyTree(go.transform);
            return go;
        }

        /// <summary>Destroys this object and everything under it at once.</summary>
        internal void DestroyNow()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            transform.parent?.children.Remove(transform);
            Engine.objects.Remove(this);
        }
    }

    public enum PrimitiveType { Cube }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual Component CloneFor(GameObject go)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = go;
            if (c is MonoBehaviour mb) mb.Register();
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            c.Step();
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        internal void Register()
        {
            awoken = started = false;
            Engine.behaviours.Add(this);
        }

        internal void Awake()
        {
            if (awoken) return;
            awoken = true;
            Send("Awake");
        }

        /// <summary>Calls the named message, whatever its access; an exception is logged, as Unity does.</summary>
        internal void Send(string message)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
        }
    }

    public sealed class Coroutine
    {
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private long yieldFrame;
        private double resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool OwnerGone => !owner || !owner.gameObject.activeInHierarchy;
        internal bool Due => Engine.frame > yieldFrame && Engine.now >= resumeAt - 1e-6;

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
                yieldFrame = Engine.frame;
                resumeAt = routine.Current is WaitForSeconds w ? Engine.now + w.seconds : 0;
            }
            catch (Exception e)
            {
                done = true;
                Engine.LogException(e);
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount => children.Count;
        public Transform root => parentTransform == null ? this : parentTransform.root;

        public Quaternion localRotation
        {
            get => localRot;
            set => localRot = value.Normalized();
        }

        /// <summary>Setting it keeps the world position, rotation and scale, as Unity does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                Reparent(value);
                position = p;
                rotation = r;
                localScale = parentTransform == null ? s : Vector3.Divide(s, parentTransform.lossyScale);
            }
        }

        private void Reparent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        internal void CopyLocal(Transform original, Transform newParent)
        {
            Reparent(newParent);
            localPosition = original.localPosition;
            localRot = original.localRot;
            localScale = original.localScale;
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition
                : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set => localPosition = parentTransform == null ? value
                : Vector3.Divide(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 localEulerAngles
        {
            get => localRot.eulerAngles;
            set => localRot = Quaternion.Euler(value.x, value.y, value.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        /// <summary>Walks a snapshot, so children may be added or destroyed inside the loop.</summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform { }
}
