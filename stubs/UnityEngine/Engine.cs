// A stand-in for the Unity engine, not Unity: the objects, messages, frame loop and input that
// the game's scripts and its host need, written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new();
        public static Action<string> Layout;
        public static string Scene, pending;
        public static bool Quit;
        static HashSet<(Collider, Collider)> touching = new();

        public static void Load(string scene)
        {
            objects.Clear();
            touching.Clear();
            Scene = scene;
            Layout(scene);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started && b.gameObject.activeSelf)) {
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (var b in behaviours.Where(b => b.started && b.gameObject.activeSelf)) {
                Call(b, "Update", null);
            }
            var colliders = objects.SelectMany(o => o.components.OfType<Collider>()).ToList();
            foreach (var c in colliders.OfType<CharacterController>()) {
                foreach (var t in colliders.Where(t => t.isTrigger && t != c)) {
                    bool now = c.gameObject.activeSelf && t.gameObject.activeSelf && c.Overlaps(t);
                    bool before = now ? !touching.Add((c, t)) : touching.Remove((c, t));
                    string message = now ? (before ? "OnTriggerStay" : "OnTriggerEnter") : before ? "OnTriggerExit" : null;
                    if (message != null) {
                        c.gameObject.SendMessage(message, t);
                        t.gameObject.SendMessage(message, c);
                    }
                }
            }
            Input.previous = Input.held;
            Input.held = new();
            Input.axes = new();
            if (pending != null) {
                string scene = pending;
                pending = null;
                Load(scene);
            }
        }

        internal static void Call(MonoBehaviour b, string methodName, object value)
        {
            var method = b.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            method?.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeSelf);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Calls the method, public or private, on each MonoBehaviour of the object.
        public void SendMessage(string methodName, object value)
        {
            components.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Call(b, methodName, value));
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 position, localEulerAngles;
        List<Transform> children = new();
        public Vector3 forward => TransformDirection(new Vector3(0, 0, 1));
        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
        public void SetParent(Transform parent) => parent.children.Add(this);
        public Transform GetChild(int index) => children[index];

        public Vector3 TransformDirection(Vector3 d)
        {
            double pitch = localEulerAngles.x * Math.PI / 180, yaw = localEulerAngles.y * Math.PI / 180;
            double y = d.y * Math.Cos(pitch) - d.z * Math.Sin(pitch), z = d.y * Math.Sin(pitch) + d.z * Math.Cos(pitch);
            return new Vector3((float)(d.x * Math.Cos(yaw) + z * Math.Sin(yaw)), (float)y, (float)(z * Math.Cos(yaw) - d.x * Math.Sin(yaw)));
        }
    }

    public enum KeyCode { E, Escape }

    public static class Input
    {
        public static HashSet<string> held = new(), previous = new();
        public static Dictionary<string, float> axes = new();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => GetButton(key.ToString());
        public static bool GetKeyUp(KeyCode key) => previous.Contains(key.ToString()) && !GetKey(key);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !previous.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Application
    {
        public static void Quit() => Engine.Quit = true;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) => Console.WriteLine($"DrawRay {start} {dir} {color}");
    }

    public class RequireComponent(Type requiredComponent) : Attribute { }
    public class AddComponentMenu(string menuName) : Attribute { }
    public class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
