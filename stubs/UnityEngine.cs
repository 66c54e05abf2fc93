// Stand-in for the Unity engine (UnityEngine): the host is not rebuilt. This file is its object model and
// player loop, plain but really running the game's scripts: objects and hierarchy, Awake/Start/Update/
// LateUpdate/FixedUpdate/OnDestroy found by reflection, Destroy, DontDestroyOnLoad, Instantiate (whole
// hierarchy, references inside it pointed at the clones), Find, SendMessage, Invoke, coroutines and scene
// loads. Nothing is rendered and physics is not simulated. `Host` is the host's side only: it steps frames,
// registers the objects a scene or a prefab would hold, and presses keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static Object Instantiate(Object original) { return World.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return World.Clone(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)World.Clone(original, null, null); }

        public static void Destroy(Object obj, float t = 0) { if (obj) World.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            // The whole root hierarchy is kept even when target is a child; Unity keeps only root
            // objects, and for a child it warns and does nothing.
            go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return World.objects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().Where(c => c).ToArray();
        }

        internal Object CloneShallow() { return (Object)MemberwiseClone(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isAsset, keep, active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = World.assetMode > 0;
            if (!isAsset) World.objects.Add(this);
            // Every object gets a RectTransform here, whereas Unity gives a plain Transform to
            // objects not made for UI.
            transform = AddComponent<RectTransform>();
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Only Awake is run on activation: this stub never calls OnEnable or OnDisable, while
            // Unity calls them when an object is activated, deactivated or destroyed.
            if (activeInHierarchy) World.AwakeAll(transform);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            World.Register(c);
            return c;
        }

        public T GetComponent<T>() { return components.Where(c => c).OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.Where(c => c).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (!includeInactive && !activeInHierarchy) return found.ToArray();
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToList())
            {
                if (c is MonoBehaviour && c) received |= World.Call(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored and each object is sent the message with
            // DontRequireReceiver, so no error is logged even when nothing receives it, unlike
            // Unity with RequireReceiver.
            for (Transform t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// This compares the whole name only; Unity's Find also accepts a path such as
        /// Parent/Child.
        /// </summary>
        public static GameObject Find(string name) { return World.objects.FirstOrDefault(g => g && g.activeInHierarchy && g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return World.objects.FirstOrDefault(g => g && g.activeInHierarchy && g.tag == tag); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            World.invokes.Add(new World.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        }

        // Runs to the first yield at once; `yield return null` resumes after the next frame's Update.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            World.Routine r = new World.Routine { owner = this, routine = routine, frame = Time.frameCount };
            if (routine.MoveNext()) World.routines.Add(r);
            return new Coroutine();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Vector3 localEuler;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Keeps the world pose, as Unity does.
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
                if (gameObject.activeInHierarchy) World.AwakeAll(this);
            }
        }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// This looks only at direct children by exact name; Unity's Find also follows a path such
        /// as a/b down through descendants.
        /// </summary>
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
        public int GetSiblingIndex() { return parentTransform == null ? World.objects.Where(g => g && g.transform.parent == null).ToList().IndexOf(gameObject) : parentTransform.children.IndexOf(this); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 lossyScale { get { Vector3 ps = parentTransform == null ? Vector3.one : parentTransform.lossyScale; return Vector3.Scale(ps, localScale); } }
        public Quaternion localRotation { get { return Quaternion.Euler(localEuler); } set { localEuler = value.eulerAngles; } }
        public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = Quaternion.Wrap(value); } }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 eulerAngles
        {
            get { return parentTransform == null ? localEuler : rotation.eulerAngles; }
            set { if (parentTransform == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
        }
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = (parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPosition;
            local = Quaternion.Inverse(localRotation) * local;
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    // The engine's state and player loop, shared by the objects above and by Host.
    static class World
    {
        public class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }
        public class Routine { public MonoBehaviour owner; public IEnumerator routine; public int frame; }

        public static List<GameObject> objects = new List<GameObject>();
        public static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        public static List<Invocation> invokes = new List<Invocation>();
        public static List<Routine> routines = new List<Routine>();
        public static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        public static List<MonoBehaviour> deferred;
        public static int assetMode;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static void Register(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || c.gameObject.isAsset) return;
            behaviours.Add(b);
            if (deferred != null) deferred.Add(b);
            else if (c.gameObject.activeInHierarchy) Awake(b);
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken || !b) return;
            b.awoken = true;
            Call(b, "Awake", null);
        }

        public static void AwakeAll(Transform t)
        {
            if (deferred != null || t.gameObject.isAsset || !t.gameObject.activeSelf) return;
            foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Awake(b);
            foreach (Transform child in t.children.ToList()) AwakeAll(child);
        }

        // Runs build with Awake held back until every object it makes exists, as a scene load does.
        public static void Build(Action build)
        {
            List<MonoBehaviour> outer = deferred;
            deferred = new List<MonoBehaviour>();
            try { build(); }
            finally
            {
                List<MonoBehaviour> made = deferred;
                deferred = outer;
                foreach (MonoBehaviour b in made)
                {
                    if (outer != null) outer.Add(b);
                    else if (b && b.gameObject.activeInHierarchy) Awake(b);
                }
            }
        }

        // Calls the method of that name (private too) with the value, or without it where it takes none.
        public static bool Call(object target, string name, object value)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            }
            return methods[key] = m;
        }

        public static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c == null) { obj.destroyed = true; return; }
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call(c, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            List<GameObject> all = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            foreach (GameObject g in all) g.destroyed = true;
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToList())
                {
                    if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call(c, "OnDestroy", null);
                    c.destroyed = true;
                }
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            objects.RemoveAll(g => !g);
            behaviours.RemoveAll(b => !b);
        }

        public static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (source == null) return original.CloneShallow();
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            Build(() =>
            {
                List<Component> made = new List<Component>();
                copy = CloneObject(source, null, map, made);
                copy.name = source.name + "(Clone)";
                foreach (Component c in made) CloneFields(c, c.GetType(), map);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            });
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> made)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            go.transform.localScale = source.transform.localScale;
            ((RectTransform)go.transform).anchoredPosition = ((RectTransform)source.transform).anchoredPosition;
            foreach (Component c in source.components.Where(c => c && !(c is Transform)))
            {
                // MemberwiseClone copies every field, including private and unserialized ones;
                // Unity's Instantiate copies only serialized fields and leaves the others at their
                // initial values.
                Component clone = (Component)c.CloneShallow();
                clone.gameObject = go;
                MonoBehaviour b = clone as MonoBehaviour;
                if (b != null) { b.awoken = false; b.started = false; }
                go.components.Add(clone);
                map[c] = clone;
                made.Add(clone);
            }
            foreach (Transform child in source.transform.children) CloneObject(child.gameObject, go.transform, map, made);
            foreach (Component c in made.Where(c => c.gameObject == go)) Register(c);
            return go;
        }

        static void CloneFields(object target, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly) f.SetValue(target, CloneValue(f.GetValue(target), map));
                }
            }
        }

        // References inside the cloned hierarchy point at the clones; lists, arrays and serializable
        // classes (UnityEvent included) are copied, as Unity's serialization copies them.
        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Object) return value;
            Delegate d = value as Delegate;
            if (d != null)
            {
                return Delegate.Combine(d.GetInvocationList().Select(x => x.Target != null && map.ContainsKey(x.Target)
                    ? Delegate.CreateDelegate(x.GetType(), map[x.Target], x.Method) : x).ToArray());
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CloneValue(copy.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CloneValue(item, map));
                return list;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return value;
            object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            map[value] = clone;
            CloneFields(clone, type, map);
            return clone;
        }

        static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        public static void Frame()
        {
            List<MonoBehaviour> live = behaviours.ToList();
            foreach (MonoBehaviour b in live)
            {
                if (Runs(b) && b.awoken && !b.started) { b.started = true; Call(b, "Start", null); }
            }
            // FixedUpdate runs exactly once per frame, just before Update; Unity runs it zero or
            // more times per frame on its fixed timestep.
            foreach (string step in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour b in live) if (Runs(b) && b.started) Call(b, step, null);
            }
            foreach (Invocation i in invokes.ToList())
            {
                if (!invokes.Contains(i) || i.due > Time.time) continue;
                if (i.repeat >= 0) i.due += i.repeat; else invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method, null);
            }
            invokes.RemoveAll(i => !i.owner);
            foreach (Routine r in routines.ToList())
            {
                if (r.frame == Time.frameCount) continue;
                // Whatever was yielded, including a wait for seconds or a nested coroutine, the
                // routine resumes on the next frame; Unity waits for what was yielded.
                if (!r.owner || !r.owner.gameObject.activeInHierarchy || !r.routine.MoveNext()) routines.Remove(r);
            }
            Host.RaiseTicked();
            foreach (MonoBehaviour b in live) if (Runs(b) && b.started) Call(b, "LateUpdate", null);
            foreach (KeyValuePair<Object, float> p in pendingDestroy.ToList())
            {
                if (p.Value > Time.time) continue;
                pendingDestroy.Remove(p);
                DestroyNow(p.Key);
            }
        }

        public static void LoadScene(string scene, Dictionary<string, Action> builders)
        {
            foreach (GameObject g in objects.Where(g => g && g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            pendingDestroy.RemoveAll(p => !p.Key);
            Application.loadedLevelName = scene;
            Action build;
            if (builders.TryGetValue(scene, out build)) Build(build);
        }
    }

    /// <summary>
    /// The host's side of the engine (the example and the tests): steps frames, builds scenes and prefabs,
    /// presses keys. The game's scripts never call it.
    /// </summary>
    public static class Host
    {
        public static event Action Ticked;
        public static event Action Resetting;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        internal static string pendingScene;

        internal static void RaiseTicked() { if (Ticked != null) Ticked(); }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // A prefab is an asset: it is not in the scene, runs nothing and no Find sees it.
        public static GameObject RegisterPrefab(string resourcesPath, Func<GameObject> build)
        {
            World.assetMode++;
            try { GameObject go = build(); prefabs[resourcesPath] = go; return go; }
            finally { World.assetMode--; }
        }

        // Makes objects as a scene holds them: every Awake runs once all of them exist.
        public static void Build(Action build) { World.Build(build); }

        public static void Load(string scene) { pendingScene = null; World.LoadScene(scene, scenes); }

        public static void Step(float dt = 0.05f)
        {
            Time.Advance(dt);
            World.Frame();
            Input.Clear();
            if (pendingScene != null) Load(pendingScene);
        }

        public static void Run(float seconds, float dt = 0.05f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        public static void PressKey(KeyCode key) { Input.keys.Add(key); }
        public static void PressMouse(int button) { Input.mouse.Add(button); }
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; Screen.currentResolution = new Resolution { width = width, height = height }; }

        public static void Reset()
        {
            foreach (GameObject g in World.objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            World.objects.Clear();
            World.behaviours.Clear();
            World.invokes.Clear();
            World.routines.Clear();
            World.pendingDestroy.Clear();
            scenes.Clear();
            prefabs.Clear();
            pendingScene = null;
            Application.loadedLevelName = "";
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Clear();
            SetScreen(1280, 768);
            Random.InitState(1);
            if (Resetting != null) Resetting();
        }
    }
}
