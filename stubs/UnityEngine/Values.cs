// Stand-in for part of UnityEngine (not Unity itself): the value types, input, time and the
// record-only parts (renderers, animator, sound, UI) that the game's scripts call. Nothing is drawn
// or played; what would be is kept so the host and the tests can read it.
using System;
using System.Collections.Immutable;

namespace UnityEngine
{
    /// <summary>
    /// Value types, input, time and record-only components: vector math, a fixed time step, a
    /// seedable random source, held keys compared with the previous frame, and renderers, animator,
    /// sound and text that keep what they were asked to play or show.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public void Normalize()
        {
            float m = magnitude;
            this = m > 1e-5f ? this / m : zero;
        }

        // A critically damped spring towards target, reaching it in about smoothTime.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            // Unlike Unity's SmoothDamp, there is no maxSpeed and no check that stops the result
            // overshooting the target.
            float omega = 2f / Math.Max(0.0001f, smoothTime);
            float k = omega * Time.deltaTime;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            Vector3 change = current - target;
            Vector3 temp = (currentVelocity + change * omega) * Time.deltaTime;
            currentVelocity = (currentVelocity - temp * omega) * decay;
            return target + (change + temp) * decay;
        }

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => center - size / 2;
        public Vector3 max => center + size / 2;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds per frame here; in Unity it is the measured time of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Random
    {
        static System.Random _random = new System.Random();
        public static void InitState(int seed) => _random = new System.Random(seed);
        public static int Range(int min, int max) => _random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Only eight keys exist here, unlike Unity's much larger KeyCode.
    /// </summary>
    public enum KeyCode { Space, UpArrow, LeftArrow, RightArrow, D, E, S, W }

    public static class Input
    {
        static ImmutableHashSet<KeyCode> _held = ImmutableHashSet<KeyCode>.Empty, _before = _held;
        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _held.Contains(key) && !_before.Contains(key);
        internal static void Hold(KeyCode[] keys) { _before = _held; _held = ImmutableHashSet.Create(keys); }
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class Texture : Object { public Texture(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class Material : Object
    {
        ImmutableDictionary<string, Texture> _textures = ImmutableDictionary<string, Texture>.Empty;
        public Material(string name) { this.name = name; }
        public void SetTexture(string property, Texture texture) => _textures = _textures.SetItem(property, texture);
        public Texture GetTexture(string property) => _textures.GetValueOrDefault(property);
    }

    public class Renderer : Component { public Bounds bounds; }
    public class SpriteRenderer : Renderer { public Sprite sprite; }
    public class MeshRenderer : Renderer { public Material material; }

    public class Animator : Behaviour
    {
        public string state;
        ImmutableDictionary<string, bool> _bools = ImmutableDictionary<string, bool>.Empty;
        public void Play(string stateName) => state = stateName;
        public void PlayInFixedTime(string stateName, int layer = -1) => state = stateName;
        public void SetBool(string name, bool value) => _bools = _bools.SetItem(name, value);
        public bool GetBool(string name) => _bools.GetValueOrDefault(name);
    }

    public class AudioSource : Behaviour
    {
        public ImmutableList<AudioClip> played = ImmutableList<AudioClip>.Empty;
        public void PlayOneShot(AudioClip clip)
        {
            played = played.Add(clip);
            Console.WriteLine("sound: " + clip?.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = string.Empty; }
    public class Image : Behaviour { }
}
