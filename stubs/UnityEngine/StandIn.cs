// Stand-in for the Unity engine: the player loop (Awake, Start, frames, coroutines), Instantiate's
// copy and scene loading. The public members of StandIn are the stand-in's own: the engine takes
// its scenes from scene files and runs frames by itself; here the example registers how each scene
// is built and asks for frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        /// <summary>
        /// How each scene is built, by scene name. A name with nothing here loads an empty scene.
        /// </summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static float now;
        internal static string sceneName = "";

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wakeAt;
        }

        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly List<MonoBehaviour> _unstarted = new List<MonoBehaviour>();
        /// <summary>
        /// Not null while a scene is built: its Awake calls wait until the whole scene stands.
        /// </summary>
        private static List<MonoBehaviour> _building;

        /// <summary>
        /// Runs frames until no coroutine is left and every active script has started.
        /// </summary>
        public static void RunFrames()
        {
            int frames = 0;
            do
            {
                Frame();
            }
            while ((_routines.Count > 0 || _unstarted.Any(m => m != null && m.gameObject.activeInHierarchy)) && ++frames < 100000);
        }

        /// <summary>
        /// Destroys every object, kept ones too, and stops everything, so that a game starts afresh.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                Object.Destroy(go);
            }
            _routines.Clear();
            _unstarted.Clear();
            sceneName = "";
            now = 0;
        }

        private static void Frame()
        {
            now += Time.deltaTime;
            foreach (var script in _unstarted.ToArray())
            {
                if (script == null || script.gameObject.activeInHierarchy)
                {
                    _unstarted.Remove(script);
                    if (script != null)
                    {
                        Call(script, "Start");
                    }
                }
            }
            foreach (var routine in _routines.ToArray())
            {
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
                {
                    _routines.Remove(routine);
                }
                else if (now >= routine.wakeAt)
                {
                    Step(routine);
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            _routines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// Runs a coroutine up to its next yield: null waits a frame, WaitForSeconds that much time.
        /// </summary>
        private static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                _routines.Remove(routine);
                return;
            }
            routine.wakeAt = now + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal static void Awake(Component component)
        {
            if (component is not MonoBehaviour script)
            {
                return;
            }
            if (_building != null)
            {
                _building.Add(script);
            }
            else if (script != null && script.gameObject.activeInHierarchy)
            {
                _unstarted.Add(script);
                Call(script, "Awake");
            }
        }

        /// <summary>
        /// Calls the named method without arguments, whatever its access, if the object has one.
        /// </summary>
        internal static void Call(object target, string method)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (found != null)
                {
                    found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        internal static void LoadScene(string name)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
            {
                Object.Destroy(go);
            }
            sceneName = name;
            _building = new List<MonoBehaviour>();
            if (Scenes.TryGetValue(name, out var build))
            {
                build();
            }
            var built = _building;
            _building = null;
            built.ForEach(Awake);
        }

        /// <summary>
        /// Copies the original's whole hierarchy as the engine serialises it: fresh components whose
        /// public and [SerializeField] fields are copied, references into the hierarchy pointing at
        /// the copies, and new lists and arrays.
        /// </summary>
        internal static T Clone<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            CopyTree(root.transform, null, map).name = root.name + "(Clone)";
            foreach (var (from, to) in map.Where(p => p.Key is Component && p.Key is not Transform))
            {
                for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        {
                            field.SetValue(to, Copy(field.GetValue(from), map));
                        }
                    }
                }
            }
            map.Values.OfType<Component>().ToList().ForEach(Awake);
            return (T)map[original];
        }

        private static GameObject CopyTree(Transform from, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(from.gameObject.name, from is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.SetActive(from.gameObject.activeSelf);
            go.transform.parent = parent;
            go.transform.localPosition = from.localPosition;
            go.transform.localScale = from.localScale;
            map[from.gameObject] = go;
            map[from] = go.transform;
            foreach (var component in from.gameObject.components.Where(c => c is not Transform))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                go.Attach(copy);
                map[component] = copy;
            }
            from.children.ForEach(child => CopyTree(child, go.transform, map));
            return go;
        }

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out var copy) ? copy : obj;
            }
            if (value is not IList list)
            {
                return value;
            }
            var items = list.Cast<object>().Select(item => Copy(item, map)).ToArray();
            if (value is Array array)
            {
                var newArray = Array.CreateInstance(array.GetType().GetElementType(), items.Length);
                Array.Copy(items, newArray, items.Length);
                return newArray;
            }
            var newList = (IList)Activator.CreateInstance(value.GetType());
            Array.ForEach(items, item => newList.Add(item));
            return newList;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Destroys every object of the current scene that DontDestroyOnLoad does not keep, then
        /// builds the named scene.
        /// </summary>
        public static void LoadScene(string sceneName) => StandIn.LoadScene(sceneName);

        public static Scene GetActiveScene() => new Scene { name = StandIn.sceneName };
    }
}
