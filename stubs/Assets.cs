// Stand-in for the Unity engine, its UI and TextMeshPro, not the engine: input, PlayerPrefs, random numbers,
// and the assets and drawn components that this game's scripts set, with only the members that they call.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace UnityEngine
{
    public enum KeyCode { A, D, F, G, H, I, J, K, L, S, T, W, UpArrow, DownArrow, LeftArrow, RightArrow, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new();
        internal static readonly HashSet<KeyCode> pressed = new();
        static readonly Dictionary<string, (KeyCode negative, KeyCode positive)> axes = new();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKey(string name) => GetKey(Enum.Parse<KeyCode>(name, true));
        public static bool GetKeyDown(string name) => pressed.Contains(Enum.Parse<KeyCode>(name, true));
        /// <summary>
        /// Returns exactly -1, 0 or 1 as soon as a key is held. Unity's GetAxis eases keyboard
        /// input toward these values, which only GetAxisRaw returns at once.
        /// </summary>
        public static float GetAxis(string axisName) =>
            (GetKey(axes[axisName].positive) ? 1 : 0) - (GetKey(axes[axisName].negative) ? 1 : 0);

        /// <summary>The host holds a key down, or lets it go.</summary>
        public static void Hold(KeyCode key, bool down)
        {
            if (down && held.Add(key)) pressed.Add(key);
            else if (!down) held.Remove(key);
        }

        /// <summary>The host's input settings: the two keys that drive an axis.</summary>
        public static void SetAxis(string axisName, KeyCode negative, KeyCode positive) => axes[axisName] = (negative, positive);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new();
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Random
    {
        static System.Random generator = new();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * generator.Next(16777217) / 16777216f;
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class RuntimeAnimatorController : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        public ImmutableSortedSet<string> TrueBools { get; private set; } = ImmutableSortedSet<string>.Empty;

        /// <summary>
        /// Stores any name, with or without a controller, whereas Unity's Animator only sets
        /// parameters its controller defines.
        /// </summary>
        public void SetBool(string name, bool value) => TrueBools = value ? TrueBools.Add(name) : TrueBools.Remove(name);
        public bool GetBool(string name) => TrueBools.Contains(name);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
