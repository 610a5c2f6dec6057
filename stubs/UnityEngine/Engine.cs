// A plain stand-in for the Unity engine, which can't be had here: its own part, the frame loop,
// messages, coroutines, scenes and the input feed, with the few members that the host calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static string activeScene;
        internal static string pendingScene;
        internal static bool quitRequested;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
        private static double time;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double at;
        }

        /// <summary>
        /// Every object in the scene, inactive ones too; prefabs are not in it.
        /// </summary>
        public static IEnumerable<GameObject> Objects => objects;

        public static bool QuitRequested => quitRequested;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Clears every object, kept ones too, with time, input and requests, and loads the scene.
        /// </summary>
        public static void Restart(string scene)
        {
            objects.Clear();
            kept.Clear();
            routines.Clear();
            destroys.Clear();
            Input.held.Clear();
            Input.smoothed.Clear();
            Input.pressed.Clear();
            time = 0;
            pendingScene = null;
            quitRequested = false;
            Load(scene);
        }

        /// <summary>
        /// Takes the object and its children out of the scene, to be cloned by Instantiate.
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
            {
                MakePrefab(child.gameObject);
            }
        }

        /// <summary>
        /// Fills a script's field, private or public, as Unity's scene data does.
        /// </summary>
        public static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, AnyInstance).SetValue(target, value);
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.held[axisName] = value;
        }

        /// <summary>
        /// A key (by its KeyCode name) or a button, pressed in the next frame.
        /// </summary>
        public static void Press(string keyOrButton)
        {
            Input.pressed.Add(keyOrButton);
        }

        public static void SetMouse(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
        }

        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            time += dt;
            foreach (KeyValuePair<string, float> axis in Input.held)
            {
                float now = Input.smoothed.GetValueOrDefault(axis.Key);
                Input.smoothed[axis.Key] = now + Math.Clamp(axis.Value - now, -3 * dt, 3 * dt);
            }
            bool more = true;
            while (more)
            {
                more = false;
                // Scripts wake here, at the start of the next frame, unlike Unity, which calls
                // Awake as soon as an active object is created or instantiated. The loop repeats
                // so that objects made during Awake also wake.
                foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
                {
                    script.awoken = more = true;
                    Call(script, "Awake", null);
                }
            }
            // Start runs for disabled scripts too, unlike Unity, which waits until a script is
            // enabled.
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start", null);
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.started && s.enabled))
            {
                Call(script, "Update", null);
            }
            // Coroutines keep stepping while their object is inactive, unlike Unity, which stops
            // them when the object is deactivated.
            foreach (Routine routine in routines.Where(r => r.at <= time + 1e-6).ToList())
            {
                Step(routine);
            }
            // Only velocity moves a body here; Unity's physics also resolves collisions and
            // applies forces.
            foreach (GameObject body in Active())
            {
                Rigidbody2D rigidbody = body.GetComponent<Rigidbody2D>();
                if (rigidbody != null && rigidbody.constraints != RigidbodyConstraints2D.FreezeAll)
                {
                    body.transform.position += (Vector3)(rigidbody.velocity * dt);
                }
            }
            foreach ((Object target, double at) due in destroys.Where(d => d.at <= time + 1e-6).ToList())
            {
                destroys.Remove(due);
                Remove(due.target);
            }
            Input.pressed.Clear();
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
        }

        internal static IEnumerable<GameObject> Active()
        {
            return objects.Where(o => o.activeInHierarchy).ToList();
        }

        private static List<MonoBehaviour> Scripts()
        {
            return Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>
        /// Calls a message by name, private or public; an exception is logged and the game goes on.
        /// </summary>
        internal static void Call(MonoBehaviour script, string message, object value)
        {
            MethodInfo method = script.GetType().GetMethod(message, AnyInstance);
            if (method != null)
            {
                Logged(() => method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value }));
            }
        }

        private static void Logged(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception cause = e.GetBaseException();
                Debug.Log(cause.GetType().Name + ": " + cause.Message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        private static void Step(Routine routine)
        {
            bool going = false;
            Logged(() => going = routine.body.MoveNext());
            routine.at = time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            if (!going)
            {
                routines.Remove(routine);
            }
        }

        internal static void Destroy(Object target, float delay)
        {
            destroys.Add((target, time + delay));
        }

        /// <summary>
        /// Takes a destroyed object out with its children, and stops their coroutines.
        /// </summary>
        private static void Remove(Object target)
        {
            GameObject gone = (GameObject)target;
            foreach (Transform child in gone.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            objects.Remove(gone);
            kept.Remove(gone);
            routines.RemoveAll(r => r.owner.gameObject == gone);
        }

        private static void Load(string scene)
        {
            pendingScene = null;
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToList())
            {
                Remove(root);
            }
            activeScene = scene;
            scenes[scene]();
        }

        /// <summary>
        /// Clones the object with its children and components; the clone's fields that pointed
        /// into the original point at the clone's counterparts.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<object, object> counterparts = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = Copy(original, null, counterparts);
            foreach (KeyValuePair<object, object> pair in counterparts.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value != null && counterparts.TryGetValue(value, out object counterpart) ? counterpart : value);
                    }
                }
            }
            clone.name = original.name + "(Clone)";
            return clone;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> counterparts)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            counterparts[original] = copy;
            counterparts[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                counterparts[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, counterparts);
            }
            return copy;
        }
    }
}
