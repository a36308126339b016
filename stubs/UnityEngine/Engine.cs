// A stand-in for the Unity engine, not Unity: what the game's scripts call, and a host's frame loop.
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
            (Scene, pending) = (scene, null);
            Layout(scene);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = All<MonoBehaviour>();
            foreach (var b in behaviours.Where(b => !b.started && b.gameObject.activeSelf)) {
                b.started = true;
                Call(b, "Start", null);
            }
            foreach (var b in behaviours.Where(b => b.started && b.gameObject.activeSelf)) {
                Call(b, "Update", null);
                // FixedUpdate runs once per frame, right after Update, in this stub. Unity runs it
                // on a fixed time step, zero or more times per frame.
                Call(b, "FixedUpdate", null);
            }
            var colliders = All<Collider>();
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
            if (pending != null) { Load(pending); }
        }

        public static List<T> All<T>() => objects.SelectMany(o => o.components.OfType<T>()).ToList();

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

        public void SendMessage(string methodName, object value)
        {
            // A message that no behaviour receives is silently ignored here, whereas Unity's
            // SendMessage logs an error by default.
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
        /// <summary>
        /// The child is only listed under its parent, and its position does not follow the
        /// parent's. In Unity a child moves with its parent.
        /// </summary>
        public void SetParent(Transform parent) => parent.children.Add(this);
        public Transform GetChild(int index) => children[index];

        public Vector3 TransformDirection(Vector3 d) => Quaternion.Euler(localEulerAngles.x, localEulerAngles.y, 0) * d;
    }

    public struct Quaternion
    {
        float x, y;
        /// <summary>
        /// The z angle is dropped in this stub, so there is no roll, unlike Unity's Euler.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { x = x, y = y };

        public static Vector3 operator *(Quaternion rotation, Vector3 d)
        {
            // Pitch about x (positive looks down), then yaw about y (90 faces +x).
            double pitch = rotation.x * Math.PI / 180, yaw = rotation.y * Math.PI / 180;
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
        /// <summary>
        /// An axis that was not set gives 0 in this stub. Unity throws for an axis not set up in
        /// its input manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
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
        /// <summary>
        /// Prints a line instead of drawing in the scene view as Unity does.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) => Console.WriteLine($"DrawRay {start} {dir} {color}");
    }

    public class RequireComponent(Type requiredComponent) : Attribute { }
    public class AddComponentMenu(string menuName) : Attribute { }
    public class SerializeField : Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => default;
        public float sqrMagnitude => x * x + y * y + z * z;
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Vector2
    {
        public float x, y;
        public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public struct Color(float r, float g, float b, float a)
    {
        public static Color yellow => new Color(1, 1, 0, 1);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public struct LayerMask { }

    public struct Ray(Vector3 origin, Vector3 direction)
    {
        public Vector3 origin = origin, direction = direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // The nearest active box ahead of the origin.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var c in Engine.All<Collider>().Where(c => c.gameObject.activeSelf)) {
                float enter = float.MinValue, exit = float.MaxValue;
                for (int i = 0; i < 3; i++) {
                    float o = (ray.origin - c.transform.position)[i], d = ray.direction[i], half = c.size[i] / 2;
                    float t1 = (-half - o) / d, t2 = (half - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > 0 && enter <= exit && enter < nearest) {
                    nearest = enter;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal bool Overlaps(Collider other)
        {
            var d = transform.position - other.transform.position;
            return Enumerable.Range(0, 3).All(i => Math.Abs(d[i]) < (size[i] + other.size[i]) / 2);
        }
    }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        // The ground is the plane y = 0.
        public void Move(Vector3 motion)
        {
            var p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) { p.y = 0; }
            transform.position = p;
        }
    }

    public class Camera : Component
    {
        public int pixelWidth = 800, pixelHeight = 600;
        public float orthographicSize = 5;

        public static Camera main => Engine.All<Camera>().Find(c => c.gameObject.activeSelf && c.tag == "MainCamera");

        // Orthographic, about the screen centre.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            var local = new Vector3((position.x - pixelWidth / 2f) * unit, (position.y - pixelHeight / 2f) * unit, position.z);
            return transform.position + transform.TransformDirection(local);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
    }

    public class AudioSource : Component
    {
        public bool isPlaying;
        /// <summary>
        /// The delay is ignored and no clip is needed. Unity waits for the delay before playing.
        /// </summary>
        public void Play(ulong delay) => isPlaying = true;
    }

    public class AudioClip { }

    public class SpriteRenderer : Component { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
