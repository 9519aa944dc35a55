// Stand-in for Unity (UnityEngine): the player loop, and a small host side of its own (Engine) that
// the player and the tests use to build scenes, run frames and register assets. Not Unity API.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60;
        public static string PersistentDataPath;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static float time;
        internal static int frameCount;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string pendingScene;
        static bool loading;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        // Takes the object's tree out of the scene: never found, updated or simulated.
        public static GameObject MakeAsset(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        // Destroys every object but the DontDestroyOnLoad ones, builds the scene, then wakes it.
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.InScene && go.transform.parent == null && !go.persistent) DestroyNow(go);
            }
            loading = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null) Awaken(go);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            destroys.Clear();
            resources.Clear();
            Physics2D.touching.Clear();
            time = 0;
            frameCount = 0;
            pendingScene = null;
        }

        public static void RunSeconds(float seconds) { RunFrames((int)Math.Round(seconds / FrameTime)); }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Step();
        }

        static void Step()
        {
            frameCount++;
            time += FrameTime;
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (mb.enabled && mb.awoken) all.Add(mb);
                }
            }
            foreach (MonoBehaviour mb in all)
            {
                if (!mb.started && Live(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, before the physics step. Unity runs it
            // as many times as whole fixed steps fit into the elapsed time, possibly none.
            foreach (MonoBehaviour mb in all) if (Live(mb)) Call(mb, "FixedUpdate");
            Physics2D.Step(FrameTime);
            foreach (MonoBehaviour mb in all) if (Live(mb)) Call(mb, "Update");
            foreach (MonoBehaviour mb in all)
            {
                foreach (Coroutine c in mb.routines.ToArray())
                {
                    if (!Live(mb) || c.done || time < c.resumeAt - 0.0001f) continue;
                    try
                    {
                        c.Step(mb);
                    }
                    catch (Exception e)
                    {
                        mb.routines.Remove(c);
                        Debug.LogError(e);
                    }
                }
                foreach (Coroutine c in mb.repeats.ToArray())
                {
                    if (!Live(mb) || time < c.resumeAt - 0.0001f) continue;
                    c.resumeAt += c.rate;
                    Call(mb, c.name);
                }
            }
            Camera.SendVisibility();
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value > time + 0.0001f) continue;
                destroys.Remove(d);
                GameObject go = d.Key as GameObject;
                if (go != null) DestroyNow(go);
                else if (d.Key != null) Remove((Component)d.Key);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static bool Live(MonoBehaviour mb) { return mb != null && mb.gameObject.activeInHierarchy; }

        static void Remove(Component c)
        {
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void DestroyNow(GameObject go)
        {
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            Destroy(go);
        }

        static void Destroy(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
        }

        // Calls Awake once on each behaviour of an active scene object, unless a scene is being built.
        internal static void Awaken(GameObject go)
        {
            if (loading || !go.InScene || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.transform.GetComponentsInChildren<MonoBehaviour>(false))
            {
                if (mb.awoken) continue;
                mb.awoken = true;
                Call(mb, "Awake");
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == name);
            }
            return methods[key] = m;
        }

        // Calls a lifecycle or message method by name; an exception is logged, as Unity does.
        internal static void Call(Component target, string name, object arg = null)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void SendMessage(GameObject go, string name, object arg = null)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Call(mb, name, arg);
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 s on every frame, scaled or not, whereas Unity measures each frame and
        /// applies Time.timeScale to deltaTime.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return Engine.time; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 screen, whereas Unity reports the real display size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // Unless Engine.PersistentDataPath is set, this is a folder under the user's local
                // application data, created on each read; Unity picks a per-platform folder
                // itself.
                string path = Engine.PersistentDataPath ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ClimbGame");
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }

        // From the process's culture: LANG=zh_CN.UTF-8 gives ChineseSimplified.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string n = System.Globalization.CultureInfo.CurrentUICulture.Name;
                if (n.StartsWith("en")) return SystemLanguage.English;
                if (n == "zh-CN" || n == "zh-SG" || n.StartsWith("zh-Hans")) return SystemLanguage.ChineseSimplified;
                if (n.StartsWith("zh-")) return SystemLanguage.ChineseTraditional;
                return n == "zh" ? SystemLanguage.Chinese : SystemLanguage.Unknown;
            }
        }

        public static void LoadLevel(string name) { Engine.pendingScene = name; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return min < max ? random.Next(min, max) : min; }
        /// <summary>
        /// Never returns max, since NextDouble stays below 1; Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        internal bool visible;
    }

    public static class Resources
    {
        // A registered asset, else a file under Resources/ in the output as a TextAsset, else a
        // blank placeholder (missing art).
        public static Object Load(string path)
        {
            Object asset;
            if (Engine.resources.TryGetValue(path, out asset)) return asset;
            string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
            string file = System.IO.Path.GetFileName(path);
            if (System.IO.Directory.Exists(dir))
            {
                foreach (string f in System.IO.Directory.GetFiles(dir, file + ".*"))
                {
                    return new TextAsset { name = file, text = System.IO.File.ReadAllText(f) };
                }
            }
            // Unity's Resources.Load returns null for a path it can't find; here the caller always
            // gets an object, cached under that path.
            GameObject blank = Engine.MakeAsset(new GameObject(file));
            blank.AddComponent<SpriteRenderer>().sprite = new Sprite { name = file };
            Engine.resources[path] = blank;
            return blank;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && go.tag == "MainCamera" && go.InScene && go.activeInHierarchy) return c;
                }
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        // OnBecameVisible, once each time a sprite comes into the main camera's view.
        internal static void SendVisibility()
        {
            Camera cam = main;
            if (cam == null) return;
            Vector3 c = cam.transform.position;
            foreach (GameObject go in Engine.objects.ToArray())
            {
                SpriteRenderer r = go.GetComponent<SpriteRenderer>();
                if (r == null || !go.InScene || !go.activeInHierarchy) continue;
                Vector3 p = go.transform.position;
                // Only the object's position is tested against the view, ignoring the sprite's
                // size; Unity uses the renderer's bounds and any camera.
                bool seen = Math.Abs(p.x - c.x) <= cam.HalfWidth && Math.Abs(p.y - c.y) <= cam.orthographicSize;
                if (seen && !r.visible) Engine.SendMessage(go, "OnBecameVisible");
                r.visible = seen;
            }
        }
    }
}
