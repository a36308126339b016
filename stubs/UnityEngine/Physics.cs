// A stand-in for the Unity engine, not Unity: vectors, box colliders, raycasts, the camera and the
// other components the game's scripts use, written from the scripts' calls.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3(0, 0, 0);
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
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color yellow => new Color { r = 1, g = 1, b = 0, a = 1 };
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public struct LayerMask { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction);
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // Nearest active box that the ray enters ahead of its origin; a box holding the origin is skipped.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var c in Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<Collider>())) {
                float enter = float.MinValue, exit = float.MaxValue;
                for (int i = 0; i < 3; i++) {
                    // A zero direction divides to infinities, which leave the box's slab open or shut.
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

        public static Camera main => Engine.objects.Where(o => o.activeSelf && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // Orthographic: pixels about the screen centre go along right and up, z along forward.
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
