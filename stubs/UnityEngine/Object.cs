// Stand-in for Unity (UnityEngine): objects, components, behaviours and Unity's null rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Copy(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, t => { t.position = position; t.rotation = rotation; });
        }

        // Copies the whole tree with its components' fields, points references inside the copy at
        // the copy, then wakes it.
        static T Copy<T>(T original, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.CopyTree(map, null);
            copy.name = source.name + "(Clone)";
            if (place != null) place(copy.transform);
            foreach (Object o in map.Values)
            {
                MonoBehaviour mb = o as MonoBehaviour;
                if (mb != null) mb.Repoint(map);
            }
            Engine.Awaken(copy);
            return (T)map[original];
        }

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj != null) Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        // Components on active scene objects only, never on assets.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
            }
            return list.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isAsset, persistent;
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in components)
            {
                if (t != typeof(RectTransform)) AddComponent(t);
            }
        }

        // An active scene object by name, or by a path from a root object ("Root/Child").
        public static GameObject Find(string name)
        {
            string[] parts = name.Split(new[] { '/' }, 2);
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.InScene || !go.activeInHierarchy || go.name != parts[0] || (parts.Length > 1 && go.transform.parent != null)) continue;
                Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool InScene { get { return !destroyed && !transform.root.gameObject.isAsset; } }

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Awaken(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components.ToArray())
            {
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map, Transform parent)
        {
            GameObject go = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = tag;
            go.layer = layer;
            go.active = active;
            map[this] = go;
            map[transform] = go.transform;
            go.transform.CopyLocal(transform, parent);
            foreach (Component c in components)
            {
                if (c == transform) continue;
                Component copy = c.Clone(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.CopyTree(map, go.transform);
            }
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, list);
        }

        internal virtual Component Clone(GameObject owner)
        {
            // MemberwiseClone copies every field, private and non-serialized ones too, and the
            // copy shares any list or other object held by reference; Unity's Instantiate copies
            // only serialized fields.
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();
        internal List<Coroutine> repeats = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Run(new Coroutine { routine = routine });
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Engine.Method(GetType(), methodName);
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
            return Run(new Coroutine { routine = (IEnumerator)m.Invoke(this, args), name = methodName });
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in routines.FindAll(r => r.name == methodName)) c.done = true;
            routines.RemoveAll(r => r.name == methodName);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            repeats.Add(new Coroutine { name = methodName, resumeAt = Time.time + time, rate = repeatRate });
        }

        Coroutine Run(Coroutine c)
        {
            routines.Add(c);
            c.Step(this);
            return c;
        }

        internal void Repoint(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object value = f.GetValue(this) as Object;
                    Object copy;
                    // Only fields that hold an Object directly are pointed at the copy, so
                    // references inside lists or arrays still lead to the original; Unity also
                    // remaps references held in serialized arrays and lists.
                    if ((object)value != null && map.TryGetValue(value, out copy)) f.SetValue(this, copy);
                }
            }
        }

        internal override Component Clone(GameObject owner)
        {
            MonoBehaviour c = (MonoBehaviour)base.Clone(owner);
            c.awoken = c.started = false;
            c.routines = new List<Coroutine>();
            c.repeats = new List<Coroutine>();
            return c;
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Game time has no time scale here, so real time and game time are the same.
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    // A running coroutine, or a method called by InvokeRepeating.
    public class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal string name;
        internal float resumeAt, rate;
        internal bool done;

        internal void Step(MonoBehaviour owner)
        {
            if (!routine.MoveNext())
            {
                done = true;
                owner.routines.Remove(this);
                return;
            }
            // Any yielded value other than a WaitForSeconds, including another Coroutine, only
            // moves the resume time one frame on; Unity instead waits for a yielded Coroutine to
            // finish.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = wait == null ? Time.time + Time.deltaTime : Time.time + wait.seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here; Unity's HeaderAttribute keeps it in its header field
        /// and shows it in the Inspector.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
