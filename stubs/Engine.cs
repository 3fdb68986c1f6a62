// Stand-in for the core of the Unity engine (objects, components, transforms, messages, coroutines
// and the frame loop): Unity cannot run on this machine, so this plain version lets the game's
// scripts run. A host builds the scene and calls Host.Frame() once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's core runtime. GameObjects hold a component list whose first entry is the
    /// transform, and they live in a scene list. Messages such as Awake, OnEnable, Start, Update,
    /// LateUpdate, OnDisable and OnDestroy are found and called by reflection. Each Host.Frame call
    /// advances time by a fixed step, sends Start then Update, steps ready coroutines, ticks
    /// tweens, sends LateUpdate, steps physics and finally carries out any destroys that are due.
    /// Destroy only queues the object, which stays non-null until that frame-end pass. Instantiate
    /// deep-copies a hierarchy, repoints references inside it to the copies, then wakes the clone.
    /// </summary>
    public class Object
    {
        private string m_name = string.Empty;
        internal bool destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object o)
        {
            return o is Object && this == (Object)o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
                Host.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        /// <summary>
        /// The body is empty here, whereas Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Host.scene.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is T)
                        list.Add((T)(Object)c);
                }
            }
            return list.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool m_active = true;
        internal bool isAsset;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every new GameObject gets a RectTransform as its first component, whereas Unity
            // gives a plain Transform to objects that are not built for UI.
            components.Add(new RectTransform { gameObject = this });
            Host.scene.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.m_active || t.gameObject.isAsset)
                        return false;
                }
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (m_active == value)
                return;
            bool was = activeInHierarchy;
            m_active = value;
            if (!was && activeInHierarchy)
                Host.Activate(this);
            else if (was && !activeInHierarchy)
                Host.Deactivate(this);
        }

        public bool CompareTag(string _tag)
        {
            return tag == _tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            Cloner.EmptySerializedLists(c);
            components.Add(c);
            if (activeInHierarchy)
                Host.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                    return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                    list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity, whose GetComponentInChildren without
        /// includeInactive returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            return found;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.scene)
            {
                // Only the whole name is compared, whereas Unity's GameObject.Find also accepts a
                // slash-separated path that it walks down the hierarchy.
                if (go.name == name && go.activeInHierarchy)
                    return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;
        internal bool awoken;
        internal bool enableSent;
        internal bool started;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                    return;
                m_enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy)
                {
                    if (value)
                        Host.Wake(this);
                    else
                        Host.SendDisable(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && !destroyed && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(this, routine);
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Host.coroutines)
            {
                if (co.owner == this && co.routine == routine)
                    co.done = true;
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Host.coroutines)
            {
                if (co.owner == this)
                    co.done = true;
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The new() constraint is stricter than Unity's CreateInstance&lt;T&gt;, and no Awake or
        /// OnEnable is sent to the new instance, while Unity sends both to a created
        /// ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        private int readyFrame;
        private float readyTime;
        private WWW waitWww;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready()
        {
            return Time.frameCount >= readyFrame && Time.time >= readyTime && (waitWww == null || waitWww.isDone);
        }

        internal void Step()
        {
            if (done || !routine.MoveNext())
            {
                done = true;
                return;
            }
            object y = routine.Current;
            readyFrame = Time.frameCount + 1;
            readyTime = 0f;
            // Only WaitForSeconds and WWW delay resumption here. Any other yielded value,
            // including a Coroutine or WaitForEndOfFrame, resumes on the next frame, whereas Unity
            // waits for a yielded Coroutine to finish.
            waitWww = y as WWW;
            if (y is WaitForSeconds)
                readyTime = Time.time + ((WaitForSeconds)y).seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    /// <summary>
    /// Time moves only by Host.frameTime on each Frame call, so deltaTime stays constant and
    /// realtimeSinceStartup follows game time, where Unity measures real elapsed time. These are
    /// also writable fields here, unlike Unity's read-only properties.
    /// </summary>
    public static class Time
    {
        public static float deltaTime = 1f / 60f;
        public static float time;
        public static float realtimeSinceStartup;
        public static int frameCount;
    }

    /// <summary>
    /// The host's side of the engine: registers prefab assets, runs frames, resets for a new run.
    /// </summary>
    public static class Host
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        /// <summary>Length of each frame in seconds.</summary>
        public static float frameTime = 1f / 60f;

        /// <summary>Set by Application.Quit; the host ends its loop.</summary>
        public static bool quitRequested;

        /// <summary>Registers a GameObject under a Resources path as a prefab asset, outside the scene.</summary>
        public static void RegisterAsset(string path, GameObject prefab)
        {
            scene.Remove(prefab);
            MarkAsset(prefab);
            assets[path] = prefab;
        }

        static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            scene.Remove(go);
            for (int i = 0; i < go.transform.childCount; i++)
                MarkAsset(go.transform.GetChild(i).gameObject);
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - frameTime * 0.5f;
            while (Time.time < end && !quitRequested)
                Frame();
        }

        /// <summary>Runs one frame: time, Start, Update, coroutines, tweens, LateUpdate, physics, destroys.</summary>
        public static void Frame()
        {
            Time.deltaTime = frameTime;
            Time.time += frameTime;
            Time.realtimeSinceStartup += frameTime;
            Time.frameCount++;
            Input.BeginFrame();

            List<Behaviour> live = LiveBehaviours();
            foreach (Behaviour b in live)
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in live)
            {
                if (b.started && b.isActiveAndEnabled)
                    Send(b, "Update");
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                else if (!co.done && co.Ready())
                    co.Step();
            }
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            foreach (Behaviour b in live)
            {
                if (b.started && b.isActiveAndEnabled)
                    Send(b, "LateUpdate");
            }
            Physics.Step();
            DestroyPending();
            Input.EndFrame();
        }

        /// <summary>Clears the scene, time, input, tweens and prefab assets, for a fresh run.</summary>
        public static void Reset()
        {
            DG.Tweening.DOTween.KillAll();
            foreach (GameObject go in scene.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            scene.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            assets.Clear();
            Resources.cache.Clear();
            Physics.contacts.Clear();
            Input.Clear();
            Time.time = 0f;
            Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            frameTime = 1f / 60f;
            quitRequested = false;
            PlayerPrefs.loadedPath = null;
        }

        static List<Behaviour> LiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in scene.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour)
                        list.Add((Behaviour)c);
                }
            }
            return list;
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            MethodInfo found;
            if (messages.TryGetValue(key, out found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message)
                    {
                        found = m;
                        break;
                    }
                }
            }
            messages[key] = found;
            return found;
        }

        /// <summary>Calls a message on one behaviour, by name, public or not; a thrown error is logged.</summary>
        internal static void Send(Behaviour b, string message, object arg = null)
        {
            if (b.destroyed)
                return;
            MethodInfo m = FindMessage(b.GetType(), message);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
                if (result is IEnumerator && b is MonoBehaviour)
                    ((MonoBehaviour)b).StartCoroutine((IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(b.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        /// <summary>Sends a message to every behaviour on a GameObject.</summary>
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour && ((Behaviour)c).enabled)
                    Send((Behaviour)c, message, arg);
            }
        }

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.destroyed || !b.gameObject.activeInHierarchy)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.enableSent && b.gameObject.activeInHierarchy)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
        }

        internal static void SendDisable(Behaviour b)
        {
            if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToArray())
                Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        // Called for an object that was active in the hierarchy (SetActive(false) has already
        // cleared its own flag); children that were inactive themselves are skipped.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour)
                    SendDisable((Behaviour)c);
            }
            foreach (Coroutine co in coroutines)
            {
                if (co.owner.gameObject == go)
                    co.done = true;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.m_active)
                    Deactivate(child.gameObject);
            }
        }

        static void DestroyPending()
        {
            List<KeyValuePair<Object, float>> due = pendingDestroy.FindAll(p => p.Value <= Time.time);
            pendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due)
            {
                if (p.Key.destroyed)
                    continue;
                if (p.Key is GameObject)
                {
                    GameObject go = (GameObject)p.Key;
                    if (go.activeInHierarchy)
                        Deactivate(go);
                    go.transform.SetParent(null);
                    DestroyTree(go);
                }
                else if (p.Key is Component && !(p.Key is Transform))
                {
                    Component c = (Component)p.Key;
                    if (c is Behaviour)
                    {
                        SendDisable((Behaviour)c);
                        Send((Behaviour)c, "OnDestroy");
                    }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else
                {
                    p.Key.destroyed = true;
                }
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is Behaviour)
                    Send((Behaviour)c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
        }
    }

    /// <summary>
    /// Copies a GameObject with its children and components, as Instantiate does: references into
    /// the copied hierarchy (fields, lists, button listeners) point at the copies.
    /// </summary>
    static class Cloner
    {
        internal static Object Clone(Object original)
        {
            if (original is GameObject || original is Component)
            {
                GameObject root = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
                Dictionary<object, object> map = new Dictionary<object, object>();
                GameObject copy = CopyTree(root, null, map);
                copy.name = root.name + "(Clone)";
                copy.transform.localPosition = root.transform.position;
                copy.transform.localRotation = root.transform.rotation;
                foreach (KeyValuePair<object, object> pair in map)
                {
                    if (pair.Key is Component && !(pair.Key is Transform))
                        CopyFields(pair.Key, pair.Value, map);
                }
                if (copy.activeInHierarchy)
                    Host.Activate(copy);
                return (Object)map[original];
            }
            if (original is ScriptableObject)
            {
                Object so = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, so, new Dictionary<object, object>());
                so.name = original.name + "(Clone)";
                return so;
            }
            throw new ArgumentException("Cannot instantiate " + original);
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_active = source.m_active;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            RectTransform st = (RectTransform)source.transform;
            RectTransform t = (RectTransform)go.transform;
            map[st] = t;
            if (parent != null)
                t.parent = parent;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            t.sizeDelta = st.sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = go;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
                CopyTree(child.gameObject, t, map);
            return go;
        }

        static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false);
        }

        /// <summary>Serialized list and array fields start empty, not null, as Unity's serializer leaves them.</summary>
        internal static void EmptySerializedLists(Component c)
        {
            for (Type type = c.GetType(); type.Assembly != typeof(Cloner).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = Serialized(f);
                    if (!serialized || f.GetValue(c) != null)
                        continue;
                    if (f.FieldType.IsArray)
                        f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(Component) && type != typeof(Object); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Cloner).Assembly;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = Serialized(f);
                    if (engineType ? f.Name == "awoken" || f.Name == "enableSent" || f.Name == "started" : !serialized)
                        continue;
                    if (!engineType && typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            object mapped;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is Delegate)
                return Rebind((Delegate)value, map);
            if (value is Array)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value.GetType().IsValueType)
                return value;
            if ((!value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().Assembly != typeof(Cloner).Assembly) || value.GetType().Assembly == typeof(object).Assembly || value.GetType().GetConstructor(Type.EmptyTypes) == null)
                return value;
            object clone = Activator.CreateInstance(value.GetType());
            for (Type type = value.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(clone, CopyValue(f.GetValue(value), map));
            }
            return clone;
        }

        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            object target;
            if (d.Target == null || !map.TryGetValue(d.Target, out target))
                return d;
            return Delegate.CreateDelegate(d.GetType(), target, d.Method);
        }
    }
}
