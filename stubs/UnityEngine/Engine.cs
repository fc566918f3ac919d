// Stand-in for the Unity engine's host loop and its static services (Time, Application, Input,
// SceneManager, Debug, PlayerPrefs, Resources, JsonUtility, Screen, WWW). The engine is not rebuilt:
// Engine runs the frame loop the way Unity orders a frame, so that the game's scripts run as
// they would; what the game shows is written as log lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static bool loading;
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static string pendingScene;
        static Component pressed;

        /// <summary>Scene set-ups by scene name; the player fills it.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>Every line the game showed; echoed to standard output when echo is set.</summary>
        public static List<string> log = new List<string>();
        public static bool echo;
        public static bool quit;
        /// <summary>Called at the end of each frame (DOTween's update hooks in here).</summary>
        public static event Action lateFrame;

        internal class Invocation { public MonoBehaviour target; public string method; public double at; public float repeat; }

        public static void Log(string message)
        {
            string line = Time.realtimeSinceStartup.ToString("F3").PadLeft(9) + " " + message;
            log.Add(line);
            if (echo) Console.WriteLine(line);
        }

        #region objects
        internal static void Walk(GameObject go, Action<GameObject> visit, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            visit(go);
            foreach (var c in go.transform.children.ToArray()) Walk(c.gameObject, visit, includeInactive);
        }

        internal static List<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToArray()) if (!r.isAsset) Walk(r, list.Add, false);
            return list;
        }

        /// <summary>Marks an object tree as an asset (a prefab): it never runs and is not found.</summary>
        public static T Asset<T>(T obj) where T : Object
        {
            var go = obj as GameObject ?? (obj as Component).gameObject;
            go.isAsset = true;
            return obj;
        }

        internal static void AwakeTree(GameObject go)
        {
            if (loading) return;
            Walk(go, g => { foreach (var c in g.components.ToArray()) { if (c.awoken && c is Animator a) Rewind(a); Awake(c); } }, false);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is MonoBehaviour mb) { Serialize(mb, mb.GetType()); Call(mb, "Awake", null); }
            if (c is Animator anim) Rewind(anim);
            if (c is AudioSource a && a.playOnAwake && a.clip != null && a.enabled) a.Play();
        }

        static void Rewind(Animator anim) { if (anim.defaultState != null) anim.Play(anim.defaultState, 0, 0); }

        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name as Unity does; an exception is logged and the frame goes on.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object result = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (result is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        static void LogException(Exception e) => Log(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

        internal static void ScheduleDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.timeAsDouble + t));

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                else roots.Remove(go);
                Walk(go, g =>
                {
                    g.destroyed = true;
                    foreach (var c in g.components) Kill(c);
                }, true);
            }
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null);
                mb.StopAllCoroutines();
                invokes.RemoveAll(i => i.target == mb);
            }
            c.destroyed = true;
        }

        /// <summary>Instantiate: clones the object tree; references inside the tree point at the clones.</summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            var copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from) CopyFields(from, pair.Value, from.GetType(), map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            AwakeTree(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag;
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        // Serialized fields: public or [SerializeField], not static, not [NonSerialized]; the stand-in's own types keep all theirs.
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized
                        && (f.IsPublic || t.Assembly == typeof(Engine).Assembly || f.GetCustomAttribute<SerializeField>() != null))
                        yield return f;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(type)) f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        // As Unity's serializer leaves them: a script's serialized arrays, lists, strings and [Serializable] classes are never null.
        static void Serialize(object obj, Type type)
        {
            foreach (var f in SerializedFields(type))
            {
                if (f.DeclaringType.Assembly == typeof(Engine).Assembly || f.GetValue(obj) != null) continue;
                var ft = f.FieldType;
                if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft == typeof(string)) f.SetValue(obj, "");
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
                else if (ft.IsClass && ft.IsSerializable && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(obj, Activator.CreateInstance(ft));
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IDictionary dict && v.GetType().IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                foreach (DictionaryEntry e in dict) nd[CloneValue(e.Key, map)] = CloneValue(e.Value, map);
                return nd;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) nl.Add(CloneValue(e, map));
                return nl;
            }
            if (v.GetType().IsSerializable && !(v is Delegate))
            {
                var n = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, n, v.GetType(), map);
                return n;
            }
            return v;
        }
        #endregion

        #region coroutines
        internal static void Resume(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            try
            {
                if (!co.routine.MoveNext()) { Finish(co); return; }
            }
            catch (Exception e) { LogException(e); Finish(co); return; }
            var y = co.routine.Current;
            co.waitFor = y;
            if (y is WaitForSeconds w) co.resumeAt = Time.timeAsDouble + w.seconds;
        }

        static void Finish(Coroutine co) { co.done = true; co.owner.coroutines.Remove(co); }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.timeAsDouble >= co.resumeAt - 1e-6;
                // Any other yield, including WaitForFixedUpdate and a yielded Coroutine or
                // IEnumerator, resumes on the next frame in this stub. Unity waits for the next
                // fixed step or for that nested coroutine to finish.
                default: return true;
            }
        }
        #endregion

        #region frame loop
        static IEnumerable<MonoBehaviour> Behaviours() =>
            AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).ToList();

        static void Send(string message)
        {
            foreach (var mb in Behaviours())
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && mb.started) Call(mb, message, null);
        }

        /// <summary>Sets the pointer for the next frame: pressed down, released, or moved.</summary>
        public static void Pointer(Vector2 position, bool? down)
        {
            Input.mousePosition = position;
            if (down == true) { Input.down = true; Input.held = true; }
            if (down == false) { Input.up = true; Input.held = false; }
        }

        /// <summary>Runs one frame of 1/targetFrameRate seconds.</summary>
        public static void Step()
        {
            // Every frame takes exactly 1/targetFrameRate seconds, or 1/60 when no rate is set,
            // however much work it does. In Unity a frame lasts as long as it really takes, and
            // targetFrameRate is only a target.
            double frame = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            float dt = (float)frame;
            Time.frameCount++;
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.timeAsDouble += Time.deltaTime;

            foreach (var source in AllObjects().SelectMany(g => g.components.OfType<AudioSource>()).ToList())
                source.Advance(frame);

            ProcessPointer();

            foreach (var mb in Behaviours())
                if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }

            while (Time.fixedTime + Time.fixedDeltaTime <= Time.timeAsDouble + 1e-6)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                float keep = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Time.deltaTime = keep;
            }

            Send("Update");

            foreach (var inv in invokes.Where(i => Time.timeAsDouble >= i.at - 1e-6).ToList())
            {
                if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
                // A method the target lacks is skipped silently here, since Call just returns
                // false. Unity logs an error that the invoked method couldn't be called.
                if (!inv.target.destroyed) Call(inv.target, inv.method, null);
            }

            foreach (var mb in Behaviours())
                foreach (var co in mb.coroutines.ToList())
                    if (!co.done && co.lastFrame != Time.frameCount && Ready(co)) Resume(co);

            foreach (var anim in AllObjects().SelectMany(g => g.components.OfType<Animator>()).ToList())
                anim.Advance(Time.deltaTime);
            lateFrame?.Invoke();

            Send("LateUpdate");
            Cull();

            foreach (var d in destroyQueue.Where(d => Time.timeAsDouble >= d.at - 1e-6).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }

            Input.down = Input.up = false;

            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        static void ProcessPointer()
        {
            if (Input.down) MouseDown();
            if (pressed is ScrollRect dragged && !dragged.destroyed && Input.held && !Input.down) dragged.Drag(Input.mousePosition, false);
            var es = EventSystem.current;
            if (es == null || (!Input.down && !Input.up)) return;
            var hits = new List<RaycastResult>();
            es.RaycastAll(new PointerEventData(es) { position = Input.mousePosition }, hits);
            var receiver = Receiver(hits.Count > 0 ? hits[0].gameObject : null);
            if (Input.down)
            {
                pressed = receiver;
                (pressed as EventTrigger)?.pointerDown?.Invoke();
                (pressed as ScrollRect)?.BeginDrag(Input.mousePosition);
            }
            if (Input.up)
            {
                if (pressed != null && !pressed.destroyed) pressed.GetComponent<EventTrigger>()?.pointerUp?.Invoke();
                if (pressed is ScrollRect released && !released.destroyed) released.Drag(Input.mousePosition, true);
                if (receiver is Button button && receiver == pressed && button.interactable && button.isActiveAndEnabled)
                {
                    Log("Click " + button.name);
                    button.onClick.Invoke();
                }
                pressed = null;
            }
        }

        // OnMouseDown (a coroutine when it returns one) to the object whose BoxCollider2D holds the press's world point,
        // the last made when several do; UI over it does not block it.
        static void MouseDown()
        {
            var cam = Camera.main;
            if (cam == null) return;
            var p = cam.ScreenToWorldPoint(Input.mousePosition);
            var hit = AllObjects().SelectMany(g => g.components.OfType<BoxCollider2D>()).LastOrDefault(c =>
                c.enabled && p.x >= c.bounds.min.x && p.x <= c.bounds.max.x && p.y >= c.bounds.min.y && p.y <= c.bounds.max.y);
            // Only OnMouseDown is sent in this stub. Unity also sends OnMouseUp, OnMouseDrag,
            // OnMouseUpAsButton, OnMouseEnter and OnMouseExit for the collider under the pointer.
            hit?.gameObject.Broadcast("OnMouseDown");
        }

        // Rendering: a sprite renderer whose bounds leave the main camera's view gets OnBecameInvisible, once.
        static void Cull()
        {
            var cam = Camera.main;
            if (cam == null) return;
            foreach (var r in AllObjects().SelectMany(g => g.components.OfType<SpriteRenderer>()).ToList())
            {
                bool visible = r.enabled && cam.Sees(r.bounds);
                // Only the change from seen to unseen is sent, and only the main camera counts.
                // Unity also sends OnBecameVisible when a renderer comes into view, and it counts
                // every camera.
                if (r.visible && !visible) r.gameObject.Broadcast("OnBecameInvisible");
                r.visible = visible;
            }
        }

        // The press goes up the parents to the first object that handles it, as the event system bubbles.
        static Component Receiver(GameObject go)
        {
            for (var t = go?.transform; t != null; t = t.parentValue)
            {
                Component c = t.gameObject.GetComponent<Selectable>();
                if (c != null || (c = t.gameObject.GetComponent<EventTrigger>()) != null || (c = t.gameObject.GetComponent<ScrollRect>()) != null) return c;
            }
            return null;
        }
        #endregion

        #region scenes
        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Loads a scene at once: its objects replace the last scene's, except DontDestroyOnLoad ones.</summary>
        public static void LoadNow(string name)
        {
            foreach (var r in roots.Where(r => !r.dontDestroy).ToList()) DestroyNow(r);
            destroyQueue.RemoveAll(d => d.obj.destroyed);
            if (!scenes.TryGetValue(name, out var setUp))
            {
                Log("Scene '" + name + "' couldn't be loaded: it has no set-up");
                return;
            }
            SceneManager.active = name;
            Log("LoadScene " + name);
            loading = true;
            try { setUp(); }
            finally { loading = false; }
            foreach (var r in roots.ToList()) if (!r.isAsset) AwakeTree(r);
        }

        /// <summary>Starts over with no objects, time 0 and the settings' PlayerPrefs (tests use it).</summary>
        public static void Reset()
        {
            foreach (var r in roots.ToList()) DestroyNow(r);
            roots.Clear(); invokes.Clear(); destroyQueue.Clear(); log.Clear();
            AppStore.bought.Clear();
            pendingScene = null; quit = false; loading = false;
            DG.Tweening.DOTween.KillAll();
            Time.Reset();
            Application.targetFrameRate = -1;
            Input.down = Input.up = Input.held = false;
            Debug.logger.logEnabled = true;
            PlayerPrefs.Load();
        }
        #endregion
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static double timeAsDouble { get; internal set; }
        public static float time => (float)timeAsDouble;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        internal static double fixedTime;
        internal static void Reset() { deltaTime = realtimeSinceStartup = 0; timeAsDouble = fixedTime = 0; frameCount = 0; timeScale = 1; }
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
        public static void Quit()
        {
            Engine.Log("Application.Quit");
            PlayerPrefs.Save();
            Engine.quit = true;
        }
        [Obsolete] public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1334 by 750 here unless a test assigns it. Unity reports the
        /// current display or window size.
        /// </summary>
        public static int width = 1334;
        public static int height = 750;
    }

    public static class Input
    {
        internal static bool down, up, held;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only the left button (0) is ever pressed in this stub, so buttons 1 and 2 always read
        /// false. Unity tracks the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;
    }

    public class Logger { public bool logEnabled = true; }

    public static class Debug
    {
        public static Logger logger = new Logger();
        public static void Log(object message) { if (logger.logEnabled) Engine.Log("Debug.Log " + message); }
        /// <summary>
        /// Writes even when logger.logEnabled is false, unlike Log just above. In Unity, turning
        /// the logger off silences errors as well.
        /// </summary>
        public static void LogError(object message) => Engine.Log("Error " + message);
    }

    /// <summary>Kept in the JSON file that the PLAYERPREFS_FILE setting names (playerprefs.json by default).</summary>
    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, float> floats { get; set; } = new(); }
        static Store store = new Store();
        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";

        internal static void Load() =>
            store = File.Exists(Path) && new FileInfo(Path).Length > 0 ? System.Text.Json.JsonSerializer.Deserialize<Store>(File.ReadAllText(Path)) : new Store();
        static PlayerPrefs() => Load();

        public static int GetInt(string key, int defaultValue = 0) => store.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => store.ints[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => store.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => store.floats[key] = value;
        public static void Save() => File.WriteAllText(Path, System.Text.Json.JsonSerializer.Serialize(store));
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.* beside the program (src/Resources copied to the output).</summary>
        public static T Load<T>(string path) where T : Object
        {
            var dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, System.IO.Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Any type but TextAsset gives null in this stub, even when the file exists. Unity
            // loads sprites, prefabs, audio and other asset types from Resources.
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = System.IO.Path.GetFileName(path) };
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) =>
            System.Text.Json.JsonSerializer.Deserialize<T>(json, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>Reads a file:// address at once.</summary>
    public class WWW
    {
        public string error;
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            var www = new WWW();
            // The bytes are read only to test the address, and no asset bundle is kept; the
            // version is ignored. Any address that names no readable local file sets error. Unity
            // downloads from the web asynchronously and caches the bundle by version.
            try { File.ReadAllBytes(new Uri(url).LocalPath); }
            catch (Exception e) { www.error = e.Message; }
            return www;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        internal static string active = "";
        public static Scene GetActiveScene() => new Scene { name = active };
        /// <summary>The scene loads at the end of this frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
