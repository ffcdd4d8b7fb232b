// A plain stand-in for the Unity engine, which can't run here: only what src/ calls, and a frame loop
// (Engine.Frame) through which the host plays the engine's part.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 forward = new Vector3(0, 0, 1);
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        N.Quaternion q;
        // Unity's order: z, then x, then y, as System.Numerics' roll, pitch, yaw.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };
        public static Vector3 operator *(Quaternion r, Vector3 v)
        {
            var t = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), r.q);
            return new Vector3(t.X, t.Y, t.Z);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float LerpAngle(float a, float b, float t) => Lerp(a, a + ((b - a) % 360 + 540) % 360 - 180, t);
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public static class Screen
    {
        public static int width, height;
    }

    public static class Application
    {
        public static int platform;
        public static bool isMobilePlatform => platform is 8 or 11;
    }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        internal static bool wasHeld;
        public static Touch[] touches = { };
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// The button argument is ignored here, unlike Unity, which tracks each mouse button
        /// separately.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonDown(int button) => mouseHeld && !wasHeld;
        public static bool GetMouseButtonUp(int button) => !mouseHeld && wasHeld;
    }

    public class Object
    {
        internal GameObject go;
        public static implicit operator bool(Object o) => o is not null && !o.go.dead;

        public static void DestroyObject(GameObject o)
        {
            o.dead = true;
            // Removal is immediate in this stub, unlike Unity, which destroys the object after the
            // current frame's update.
            Engine.scene.Remove(o);
            foreach (var child in Engine.scene.ToArray())
                if (child.transform.parent == o.transform)
                    DestroyObject(child);
        }
    }

    public class GameObject : Object
    {
        public string name, tag;
        public Transform transform;
        internal bool dead;

        public GameObject(string name)
        {
            this.name = name;
            go = this;
            transform = new Transform { go = this };
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var c = new T { go = this };
            Engine.behaviours.Add(c);
            return c;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.tag == tag);
    }

    public class Transform : Object
    {
        public Vector3 position, eulerAngles;
        public Transform parent;

        public void DetachChildren()
        {
            foreach (var g in Engine.scene)
                if (g.transform.parent == this)
                    g.transform.parent = null;
        }

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) / Mathf.Deg2Rad, MathF.Atan2(d.x, d.z) / Mathf.Deg2Rad, 0);
        }
    }

    public class MonoBehaviour : Object
    {
        internal bool started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public static class Engine
    {
        public static List<GameObject> scene = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<(MonoBehaviour b, string message, float time)> invokes = new List<(MonoBehaviour, string, float)>();

        public static void Reset()
        {
            scene.Clear();
            behaviours.Clear();
            invokes.Clear();
            Time.time = 0;
            Input.touches = new Touch[0];
            Input.mouseHeld = Input.wasHeld = false;
        }

        public static void Frame(float delta)
        {
            Time.deltaTime = delta;
            Time.time += delta;
            behaviours.RemoveAll(b => !b);
            foreach (var b in behaviours.ToArray())
                if (!b.started)
                {
                    b.started = true;
                    // Awake is deferred to the next frame and sent together with Start, unlike
                    // Unity, which calls Awake as soon as the component is added.
                    Send(b, "Awake");
                    Send(b, "Start");
                }
            Send("Update");
            foreach (var i in invokes.ToArray())
                if (i.time <= Time.time && invokes.Remove(i) && i.b)
                    Send(i.b, i.message);
            Send("LateUpdate");
            Input.wasHeld = Input.mouseHeld;
        }

        static void Send(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b)
                    Send(b, message);
        }

        /// <summary>
        /// GetMethod finds only public methods, so a private Update is never called here, unlike
        /// Unity.
        /// </summary>
        static void Send(MonoBehaviour b, string message) => b.GetType().GetMethod(message)?.Invoke(b, null);
    }
}
