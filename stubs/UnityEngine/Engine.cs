// Stand-in for the Unity engine (not Unity itself): the host's side. Frames, scenes, invokes, destroys, Instantiate and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour behaviour;
            public string method;
            public float due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string sceneToLoad;
        internal static bool building;

        public static string scene { get; private set; }

        // The live objects of the scene, oldest first (prefabs left out).
        public static IEnumerable<GameObject> sceneObjects => objects.Where(o => o.InScene).ToList();

        // Registers a scene builder; its build index is the order of registration.
        public static void AddScene(string name, Action build) => scenes.Add(new KeyValuePair<string, Action>(name, build));

        internal static void RequestLoad(string name) => sceneToLoad = name;

        internal static void RequestLoad(int index) => sceneToLoad = scenes[index].Key;

        // Marks an object built by a scene builder as a prefab: outside the scene, copied in by Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        // Clears the whole engine, as a new process would find it.
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            toDestroy.Clear();
            scenes.Clear();
            sceneToLoad = null;
            scene = null;
            Time.time = 0;
            Time.timeScale = 1;
            Physics2D.ignored.Clear();
            Input.EndFrame();
            GUI.labels.Clear();
            Application.quitRequested = false;
            Application.openedURL = null;
        }

        // Destroys every object not kept, builds the scene, wakes it and applies the destroys its Awakes asked for.
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.transform.root.gameObject.kept) DestroyNow(go);
            scene = name;
            int first = objects.Count;
            building = true;
            try { scenes.First(s => s.Key == name).Value(); }
            finally { building = false; }
            foreach (GameObject go in objects.Skip(first).ToList())
                if (go.InScene && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList()) Awake(c);
            FlushDestroys();
        }

        // One frame of dt seconds of real time.
        public static void Frame(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            // FixedUpdate runs once per frame with the scaled frame time, and not at all while
            // timeScale is zero, unlike Unity, which runs it at a fixed step as often as the
            // elapsed time needs.
            if (Time.deltaTime > 0)
            {
                // Only started behaviours get FixedUpdate, so one that starts this frame first
                // gets it next frame, whereas Unity runs Start before the first FixedUpdate.
                foreach (MonoBehaviour b in Behaviours(true)) Call(b, "FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            RunInvokes();
            foreach (MonoBehaviour b in Behaviours(false))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours(true)) Call(b, "Update");
            GUI.labels.Clear();
            // OnGUI runs once per frame here, while Unity calls it several times per frame, once
            // for each GUI event.
            foreach (MonoBehaviour b in Behaviours(true)) Call(b, "OnGUI");
            FlushDestroys();
            Input.EndFrame();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        static List<MonoBehaviour> Behaviours(bool started) =>
            objects.Where(o => o.InScene && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => !b.destroyed && b.enabled && b.awoken && b.started == started).ToList();

        internal static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active) AwakeTree(child.gameObject);
        }

        // Calls a message by name, private or public, if the component's class has it.
        internal static void Call(Component c, string name, params object[] args)
        {
            Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                // Only a method with exactly as many parameters as arguments is found, so a
                // collision or trigger message declared without its parameter is never called,
                // which Unity allows.
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[(type, name)] = method;
            }
            if (method != null && !c.destroyed)
            {
                try { method.Invoke(c, args); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        internal static void Invoke(MonoBehaviour b, string method, float time) =>
            invokes.Add(new Pending { behaviour = b, method = method, due = Time.time + time });

        static void RunInvokes()
        {
            while (true)
            {
                Pending next = null;
                foreach (Pending p in invokes)
                    if (p.due <= Time.time && (next == null || p.due < next.due)) next = p;
                if (next == null) return;
                invokes.Remove(next);
                if (next.behaviour) Call(next.behaviour, next.method);
            }
        }

        internal static void Destroy(Object o)
        {
            if (o && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void FlushDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            // Destroying a Transform is silently ignored here, whereas Unity refuses it with an
            // error.
            if (!o || o is Transform) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            else
            {
                ((Component)o).go.components.Remove((Component)o);
            }
            o.destroyed = true;
            invokes.RemoveAll(i => !i.behaviour);
        }

        internal static void Keep(Object o)
        {
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            go.transform.root.gameObject.kept = true;
        }

        // Finds an active scene object by name or "parent/child" path, the newest first.
        internal static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                GameObject go = objects[i];
                if (!go.InScene || !go.activeInHierarchy || go.name != names[0]) continue;
                Transform t = go.transform;
                for (int n = 1; n < names.Length && t != null; n++) t = t.FindChild(names[n]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // Copies the whole hierarchy; references into the original point at the copy's own objects.
        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!building && copy.activeInHierarchy) AwakeTree(copy);
            return map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            bool rect = source.transform is RectTransform;
            GameObject copy = rect ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            copy.layer = source.layer;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = copy.Attach(c.GetType());
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = Clone(child.gameObject, map).transform;
                childCopy.parentTran = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every field that is not readonly or NonSerialized is copied, private ones too and of
            // any type, while Unity's Instantiate copies only serialized fields.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            // Only arrays are copied element by element, so a List is shared between original and
            // copy, whereas Unity gives the copy its own list.
            if (value is Array array)
            {
                Array result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++) result.SetValue(Remap(result.GetValue(i), map), i);
                return result;
            }
            return value;
        }
    }
}
