// Stand-in for the Unity engine: the frame loop, messages, coroutines, scenes and the small
// engine services (Input, PlayerPrefs, Resources, JsonUtility, ...) that the scripts call. Engine
// is the host's side: it registers the build list and assets, presses keys and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        record Call(MonoBehaviour owner, string method, float at);

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly Dictionary<string, List<Object>> resources = new Dictionary<string, List<Object>>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Call> calls = new List<Call>();
        static readonly List<Object> doomed = new List<Object>();
        internal static bool loading;
        internal static int activeScene = -1, pendingScene = -1;
        static int frame;
        static float time;

        public static string playerPrefsFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        public static bool quitRequested { get; internal set; }

        public static void Reset()
        {
            objects.ToList().ForEach(Kill);
            scenes.Clear();
            resources.Clear();
            routines.Clear();
            calls.Clear();
            doomed.Clear();
            Input.Clear();
            activeScene = pendingScene = -1;
            frame = 0;
            time = 0;
            quitRequested = false;
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void AddResource(string path, Object asset)
        {
            if (!resources.ContainsKey(path)) resources[path] = new List<Object>();
            resources[path].Add(asset);
        }

        public static void PressKey(KeyCode key) => Input.keys.Add(key);
        public static void PressMouseButton(int button) => Input.buttons.Add(button);

        // One frame: Start where it is due, Update, coroutines, Invoke calls, then the end of the
        // frame, where destroyed objects go and a requested scene is loaded.
        public static void Step(float deltaTime)
        {
            frame++;
            time += deltaTime;
            StartBehaviours();
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) Send(behaviour, "Update");
            }
            foreach (var routine in routines.ToList())
            {
                if (routines.Contains(routine) && routine.frame < frame && time + 1e-4f >= routine.resumeAt) Advance(routine);
            }
            foreach (var call in calls.ToList())
            {
                if (time + 1e-4f < call.at) continue;
                calls.Remove(call);
                if (call.owner != null) Send(call.owner, call.method);
            }
            doomed.ForEach(Kill);
            doomed.Clear();
            if (pendingScene >= 0) Load();
            Input.Clear();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static void StartBehaviours()
        {
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
        }

        static void Load()
        {
            var index = pendingScene;
            pendingScene = -1;
            objects.ToList().ForEach(Kill);
            routines.Clear();
            calls.Clear();
            activeScene = index;
            loading = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                loading = false;
            }
            objects.Where(o => o.transform.parent == null).ToList().ForEach(Awaken);
            StartBehaviours();
        }

        internal static void Add(GameObject obj)
        {
            obj.inScene = true;
            objects.Add(obj);
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject))).ToList();
        }

        internal static void Awaken(GameObject root)
        {
            foreach (var obj in Tree(root).Where(o => o.activeInHierarchy))
            {
                foreach (var behaviour in obj.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            }
        }

        // Calls the named method, private or inherited ones too; as in the engine, an exception is
        // logged and the frame goes on.
        internal static void Send(MonoBehaviour target, string message)
        {
            for (var type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.Log(e.InnerException);
                }
                return;
            }
        }

        internal static T Instantiate<T>(T original, Vector3? position) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original as GameObject ?? ((Component)(Object)original).gameObject, null, map);
            foreach (var component in map.Values.OfType<Component>()) PointInside(component, map);
            if (position.HasValue) copy.transform.position = position.Value;
            Awaken(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            copy.transform.parent = parent;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)component.Copy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            if (!copy.inScene) Add(copy);
            foreach (Transform child in source.transform) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        // Fields of the game's own classes that point inside the copied hierarchy point at the copies.
        static void PointInside(Component component, Dictionary<Object, Object> map)
        {
            for (var type = component.GetType(); type.Assembly != typeof(Engine).Assembly; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(component) is Object value && map.TryGetValue(value, out var copy)) field.SetValue(component, copy);
                }
            }
        }

        internal static void Destroy(Object obj) => doomed.Add(obj);

        static void Kill(Object obj)
        {
            if (obj is GameObject root)
            {
                foreach (var go in Tree(root))
                {
                    go.destroyed = true;
                    go.components.ForEach(c => c.destroyed = true);
                    objects.Remove(go);
                }
                root.transform.parent = null;
                StopCoroutines(b => b.destroyed);
            }
            obj.destroyed = true;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        // Runs the coroutine to its next yield; WaitForSeconds sets when it resumes, anything else
        // resumes it on the next frame.
        static void Advance(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.resumeAt = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void StopCoroutines(Func<MonoBehaviour, bool> owner) => routines.RemoveAll(r => owner(r.owner));

        internal static void StopCoroutines(GameObject root)
        {
            var tree = Tree(root);
            StopCoroutines(b => tree.Contains(b.gameObject));
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => calls.Add(new Call(owner, method, time + delay));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode { Space }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttons = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);

        internal static void Clear()
        {
            keys.Clear();
            buttons.Clear();
        }
    }

    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Engine.resources.TryGetValue(path, out var assets) ? assets.OfType<T>().ToArray() : new T[0];
        }
    }

    // Kept in a small file of key=value lines.
    public static class PlayerPrefs
    {
        public static int GetInt(string key) => Read().TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(Engine.playerPrefsFile, prefs.Select(p => p.Key + "=" + p.Value));
        }

        static Dictionary<string, int> Read()
        {
            if (!File.Exists(Engine.playerPrefsFile)) return new Dictionary<string, int>();
            return File.ReadAllLines(Engine.playerPrefsFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Application
    {
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scenes[Engine.activeScene].name, buildIndex = Engine.activeScene };

        // As in the engine, the scene changes at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Engine.pendingScene = Engine.scenes.FindIndex(s => s.name == sceneName);
    }
}
