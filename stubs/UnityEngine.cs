// Stand-in for the Unity engine's core module (UnityEngine, UnityEngine.SceneManagement): not Unity.
// Only the members that src/ and the example call; Engine.cs runs them as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal virtual bool destroyed => false;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Transform parent = null) => Engine.Clone(original, parent);
        /// <summary>
        /// The cast to GameObject makes a component passed here throw InvalidCastException, whereas
        /// Unity's Destroy also accepts a component and removes only that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy((GameObject)obj);
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).dontDestroyOnLoad = true;
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) => Engine.Components<T>(false).ToArray();
        public static T FindAnyObjectByType<T>() => Engine.Components<T>(false).FirstOrDefault();
    }

    public enum FindObjectsSortMode { None }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isDestroyed, dontDestroyOnLoad;
        internal override bool destroyed => isDestroyed;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas Unity gives a plain Transform to
            // objects that are not UI elements.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Engine.Created(this);
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy && Engine.InWorld(this))
            {
                Engine.Activate(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public static GameObject Find(string name) => Engine.Find(name);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy && Engine.InWorld(this))
            {
                Engine.Enable(behaviour);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool destroyed => gameObject.isDestroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Transform parent { get => parentTransform; set => SetParent(value); }
        /// <summary>
        /// World position only adds the local positions up the parent chain, so parent rotation and
        /// scale are ignored, unlike in Unity.
        /// </summary>
        public Vector3 position => parentTransform is null ? localPosition : parentTransform.position + localPosition;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform newParent)
        {
            bool rootInWorld = parentTransform is not null && Engine.InWorld(gameObject);
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (newParent is null && rootInWorld)
            {
                Engine.roots.Add(gameObject);
            }
            else if (newParent is not null)
            {
                Engine.roots.Remove(gameObject);
            }
        }

        // Finds inactive children too, one name a level.
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(child => child.gameObject.name == part);
                if (current is null)
                {
                    return null;
                }
            }
            return current;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = value; }
    }

    public class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        readonly int startFrame;
        object current;
        float waitLeft;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, int frame)
        {
            this.owner = owner;
            this.routine = routine;
            startFrame = frame;
            MoveNext();
        }

        internal void Step(float deltaTime, int frame)
        {
            if (done || frame == startFrame)
            {
                return;
            }
            // Only destruction ends a coroutine here, whereas Unity also stops an object's
            // coroutines when it is deactivated, and SetActive in this stub does not.
            if (owner.gameObject.isDestroyed)
            {
                done = true;
                return;
            }
            if ((current is WaitForSeconds && (waitLeft -= deltaTime) > 0) || (current is Coroutine inner && !inner.done))
            {
                return;
            }
            MoveNext();
        }

        void MoveNext()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                done = true;
            }
            current = done ? null : routine.Current;
            waitLeft = current is WaitForSeconds wait ? wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Return, I, K, Alpha1, Alpha2, Alpha3, Alpha4 }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        /// <summary>
        /// NextDouble is always below 1, so max itself is never returned, whereas Unity's float
        /// Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also fills public settable properties, which Unity's JsonUtility
        /// ignores because it reads only fields.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Camera : Component { }
    public class Canvas : Component { public Camera worldCamera; }
    public class SpriteRenderer : Component { public Sprite sprite; }

    public class Animator : Component
    {
        // Parameters as set, for the host to read.
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying is never cleared here, while in Unity it turns false once the clip ends or
        /// Stop is called.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    // An empty curve: no keys are set anywhere, and an empty curve evaluates to 0.
    public class AnimationCurve
    {
        public float Evaluate(float time) => 0f;
    }

    // A screen-space overlay canvas: screen and world points are the same.
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => worldPoint;

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - rect.position;
            return true;
        }
    }

    public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public readonly struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        internal static string activeScene;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene(activeScene);
        // Loads at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void Loaded(string sceneName)
        {
            activeScene = sceneName;
            sceneLoaded?.Invoke(new Scene(sceneName), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            activeScene = null;
            sceneLoaded = null;
        }
    }
}
