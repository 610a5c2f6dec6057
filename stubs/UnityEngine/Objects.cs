// A plain stand-in for the Unity engine, which can't be had here: the objects, components and
// scenes that the game's scripts call, holding real state; no physics solver, rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the Unity objects, components, transform hierarchy and scene calls that the scripts
    /// use, keeping them as plain state. Object lifetime, searches over active objects, coroutines,
    /// message calls and scene changes are handed to the Engine class.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Clone(original);
        }

        /// <summary>
        /// The rotation is ignored here, while Unity applies it to the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Engine.Clone(original);
            clone.transform.position = position;
            return clone;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.Destroy(obj, t);
        }

        /// <summary>
        /// Only a GameObject is accepted here: passing a component throws an invalid cast, while
        /// Unity keeps that component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Engine.kept.Add((GameObject)target);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Calls the named method, private or public, on every script of this object: the host's
        /// way to deliver contacts and button clicks.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(script, methodName, value);
            }
        }

        /// <summary>
        /// Matches the whole name only, while Unity also accepts a slash-separated path.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(o => o.name == name);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Active().FirstOrDefault(o => o.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Active().Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    /// <summary>
    /// Position is the parent's position plus the local one; no rotation or scale is composed.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        private Transform parentTransform;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Compares child names only, while Unity also follows a slash-separated path.
        /// </summary>
        public Transform Find(string n)
        {
            return children.FirstOrDefault(c => c.name == n);
        }

        /// <summary>
        /// The relativeTo argument is ignored, while Unity rotates the translation by the object's
        /// rotation under Space.Self.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += translation;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// One world unit a pixel, from the camera's position.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + position;
        }
    }

    public enum RigidbodyConstraints2D
    {
        FreezeRotation = 4,
        FreezeAll = 7,
    }

    public enum ForceMode2D
    {
        Force,
    }

    /// <summary>
    /// Mass 1; the engine moves it by its velocity each frame unless all is frozen.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force * Time.deltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
            rigidbody = other.GetComponent<Rigidbody2D>();
        }

        public GameObject gameObject { get; }
        public Rigidbody2D rigidbody { get; }
    }

    /// <summary>
    /// Nothing animates: the parameters the scripts set are not kept.
    /// </summary>
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }
    }

    /// <summary>
    /// Nothing sounds: Play marks it playing, PlayOneShot does nothing.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float pointLightOuterRadius;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Carried out at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}

// Imported by the scripts, with nothing in them used: one type each so that the namespace exists.
namespace Unity.VisualScripting
{
    internal class Unused
    {
    }
}

namespace UnityEngine.Tilemaps
{
    internal class Unused
    {
    }
}
