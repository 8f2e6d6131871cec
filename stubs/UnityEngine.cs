// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, SceneManagement, Advertisements):
// only the members the garage calls, behaving as Unity does where the garage relies on it.
// Engine is not Unity's: the host runs frames with it and reads the hand-offs out of the garage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion { }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int width = 1280;
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    // held in memory
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue) { return prefs.ContainsKey(key) ? (int)prefs[key] : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue) { return prefs.ContainsKey(key) ? (string)prefs[key] : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = new GameObject(original.name);
            clone.SetActive(original.activeSelf);
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.rotation = original.transform.rotation;
            clone.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components)
            {
                if (component != original.transform)
                {
                    Component copy = (Component)component.MemberwiseClone();
                    copy.gameObject = clone;
                    clone.components.Add(copy);
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Instantiate(child.gameObject).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        /// <summary>
        /// Destroy here only unparents the object, which stays active with its components, unlike
        /// Unity, which removes the object at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.SetParent(null, false);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public RectTransform transform = new RectTransform();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            components.Add(transform);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Setting the flag calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            // Awake runs at once even on an inactive object, whereas Unity delays Awake until the
            // object is first activated.
            Engine.Awake(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                    return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive) where T : Component
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component component in components)
            {
                if (component is T t)
                    found.Add(t);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public RectTransform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, null, routine);
        }

        public void StartCoroutine(string methodName)
        {
            // GetMethod without flags finds only public methods, whereas Unity also starts a
            // non-public coroutine by name.
            Engine.StartCoroutine(this, methodName, (IEnumerator)GetType().GetMethod(methodName).Invoke(this, null));
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutine(this, methodName);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Adds only the parent's position, ignoring the parent rotation and scale that Unity
            // applies.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
                position = world;
        }
    }

    public class RectTransform : Transform { }
    public class Sprite : Object { }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    // each renderer holds its own material, as Unity's Renderer.material does
    public struct Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public static class Application
    {
        /// <summary>
        /// A fixed identifier, where Unity returns the build's application identifier.
        /// </summary>
        public static string identifier = "com.garage.cars";

        public static void OpenURL(string url) { Engine.HandOff("Application.OpenURL " + url); }
        public static void Quit() { Engine.HandOff("Application.Quit"); }
    }

    public static class Social
    {
        public static void ShowLeaderboardUI() { Engine.HandOff("Social.ShowLeaderboardUI"); }
        public static void ShowAchievementsUI() { Engine.HandOff("Social.ShowAchievementsUI"); }
    }

    // Not Unity's: what the engine's player loop does, for the host.
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator steps;
            public float wait;
            public bool done;
        }

        static List<Routine> routines = new List<Routine>();
        static List<Component> starting = new List<Component>();
        public static List<string> handOffs = new List<string>();

        internal static void Awake(Component component)
        {
            starting.Add(component);
            Call(component, "Awake");
        }

        static void Call(Component component, string method)
        {
            MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
                info.Invoke(component, null);
        }

        // one frame: the pending Starts, then each coroutine that is due
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            while (starting.Count > 0)
            {
                Component component = starting[0];
                starting.RemoveAt(0);
                Call(component, "Start");
            }
            foreach (Routine routine in routines.ToArray())
            {
                routine.wait -= deltaTime;
                if (!routine.done && routine.wait <= 0)
                    Step(routine);
            }
        }

        public static void Reset()
        {
            routines.Clear();
            starting.Clear();
            handOffs.Clear();
        }

        internal static void StartCoroutine(MonoBehaviour owner, string name, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, name = name, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            foreach (Routine routine in routines.FindAll(r => r.owner == owner && r.name == name))
            {
                routine.done = true;
                routines.Remove(routine);
            }
        }

        static void Step(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                routine.done = true;
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.wait = wait == null ? 0 : wait.seconds;
        }

        internal static void HandOff(string what)
        {
            Console.WriteLine(what);
            handOffs.Add(what);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call) { listeners += call; }
            public void Invoke() { listeners?.Invoke(); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only records the request; unlike Unity, no scene is loaded and the garage objects stay
        /// in place.
        /// </summary>
        public static void LoadScene(string sceneName) { Engine.HandOff("SceneManager.LoadScene " + sceneName); }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    // the ad stand-in answers that the ad was watched
    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Engine.HandOff("Advertisement.Show " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
