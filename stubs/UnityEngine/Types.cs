// Stand-in for the game engine's value types, services, renderers, 2D physics parts and UI: only the
// members that src/ and the start use. Headless: nothing is drawn.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public static readonly Vector2 zero = new Vector2(0, 0);

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public static readonly Vector3 one = new Vector3(1, 1, 1);
        public static readonly Vector3 up = new Vector3(0, 1, 0);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }
    }

    /// <summary>
    /// Seeded afresh with each new scene, so a run is the same every time.
    /// </summary>
    public static class Random
    {
        /// <summary>
        /// Starts from seed 0, so runs repeat, whereas Unity seeds its generator differently at
        /// each launch.
        /// </summary>
        internal static System.Random generator = new System.Random(0);

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max is never returned here, while Unity's float Range
            // can return max.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 for every frame, where Unity reports how long the last frame actually took.
        /// </summary>
        public static readonly float deltaTime = 0.02f;
    }

    public static class Screen
    {
        public static readonly int width = 1080;
    }

    /// <summary>
    /// The mouse; Press, Move and Release are what a finger does, for the start to call.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held;
        internal static bool pressed;

        public static bool GetMouseButtonDown(int button)
        {
            // The button argument is ignored, so every button reads alike, unlike Unity, which
            // tracks each button separately.
            return pressed;
        }

        public static bool GetMouseButton(int button)
        {
            return held;
        }

        public static void Press()
        {
            held = pressed = true;
        }

        public static void Move(float dx)
        {
            mousePosition.x += dx;
        }

        public static void Release()
        {
            held = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Kept in a file in the working directory, so values outlast a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";

        static string[] lines
        {
            get { return File.Exists(file) ? File.ReadAllLines(file) : new string[0]; }
        }

        public static int GetInt(string key, int defaultValue)
        {
            string line = lines.FirstOrDefault(kept => kept.StartsWith(key + "="));
            return line == null ? defaultValue : int.Parse(line.Substring(key.Length + 1));
        }

        public static void SetInt(string key, int value)
        {
            File.WriteAllLines(file, lines.Where(kept => !kept.StartsWith(key + "=")).Append(key + "=" + value));
        }
    }

    /// <summary>
    /// This player has no app bundle, so it has no identifier.
    /// </summary>
    public static class Application
    {
        public static string identifier
        {
            get { return ""; }
        }
    }

    public class Camera : Component
    {
        public static Camera main
        {
            // Takes the first camera on any active object without checking its tag, whereas Unity
            // takes the first enabled camera tagged MainCamera.
            get { return Engine.objects.Where(obj => obj.activeInHierarchy).Select(obj => obj.GetComponent<Camera>()).FirstOrDefault(camera => camera != null); }
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class MeshRenderer : Component
    {
        [NonSerialized]
        Material own;

        /// <summary>
        /// Each renderer gets a material of its own at first use, copies of a renderer too.
        /// </summary>
        public Material material
        {
            get { return own ?? (own = new Material()); }
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class ParticleSystem : Component
    {
        public Color startColor;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
            // Nothing is drawn in this player.
        }

        public struct MainModule
        {
            ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                set { system.startColor = value; }
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>
    /// An axis-aligned box of this size, centred on its object.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Transform transform;

        internal Collision2D(Collider2D other)
        {
            collider = other;
            transform = other.transform;
        }
    }

    public class WaitForEndOfFrame
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount;
    }
}
