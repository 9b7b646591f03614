// Stand-in for the Unity engine (not Unity itself): objects, components and behaviours, as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null and is false, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object o) => Engine.Destroy(o);

        /// <summary>
        /// Keeps the root of the object's hierarchy even when given a child, whereas Unity applies
        /// DontDestroyOnLoad only to root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => Engine.Keep(o);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool prefab;
        [NonSerialized] internal bool kept;

        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool InScene => !destroyed && !transform.root.gameObject.prefab;

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return null;
        }

        public T[] GetComponents<T>() where T : class => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = Attach(type);
            if (!Engine.building && InScene && activeInHierarchy) Engine.Awake(c);
            return c;
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public void SetActive(bool value)
        {
            // Activation only wakes components not yet awoken, and no OnEnable or OnDisable is
            // sent, unlike Unity.
            active = value;
            if (value && !Engine.building && InScene && activeInHierarchy) Engine.AwakeTree(this);
        }

        // Calls the named method now on every behaviour of this object that has it (a host's button tap).
        public void SendMessage(string methodName)
        {
            // A message that no behaviour has is dropped silently, while Unity's SendMessage by
            // default logs an error when nothing receives it.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) Engine.Call(c, methodName);
        }

        public static GameObject Find(string name) => Engine.Find(name);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() where T : class => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.behaviour, this) && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTran;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // A world position is the parent's plus the local one turned by the parent's rotation.
        public Vector3 position
        {
            // Scale plays no part, unlike Unity, where the parent's scale also stretches the local
            // offset.
            get => parentTran == null ? localPosition : parentTran.position + parentTran.rotation * localPosition;
            set => localPosition = parentTran == null ? value : Quaternion.Inverse(parentTran.rotation) * (value - parentTran.position);
        }

        // A world rotation is the parent's plus the local one.
        public Quaternion rotation
        {
            get => parentTran == null ? localRotation : parentTran.rotation * localRotation;
            set => localRotation = parentTran == null ? value : Quaternion.Inverse(parentTran.rotation) * value;
        }

        public Transform parent { get => parentTran; set => SetParent(value); }

        public Transform root => parentTran == null ? this : parentTran.root;

        public int childCount => children.Count;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        // Keeps the world position and rotation, or else the local ones.
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            parentTran?.children.Remove(this);
            parentTran = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
        }

        public Transform FindChild(string childName) => children.Find(c => c.name == childName);

        public Transform GetChild(int index) => children[index];

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.parentTran)
                if (ReferenceEquals(t, other)) return true;
            return false;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Equals localPosition here, whereas Unity measures it from the anchors and pivot.
        /// </summary>
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }
}
