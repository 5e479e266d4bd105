// Stand-in for the Unity engine: values, time, input, randomness, the log, quitting and saved preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    /// <summary>
    /// Equality here is exact, record-style, whereas Unity's == on Vector3 allows a tiny tolerance.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
    }

    public record struct Color(float r, float g, float b, float a = 1f)
    {
        public static Color white => new Color(1, 1, 1);

        /// <summary>
        /// Unity prints each channel with three decimals, as RGBA(1.000, 1.000, 1.000, 1.000). Here
        /// plain float text gives RGBA(1, 1, 1, 1) on the screen.
        /// </summary>
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public enum Space { World, Self }

    public enum KeyCode { None, Tab, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        // Set by Engine.Frame
        public static float deltaTime;
    }

    public static class Input
    {
        // Set by the example: the keys held, and the keys pressed this frame
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static float value => (float)random.NextDouble();
        /// <summary>
        /// NextDouble stays below 1, so this never returns the maximum, nor value 1. Unity's float
        /// Range and Random.value can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        // The log, not the screen
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        // The frames go on while this is set
        public static bool isPlaying = true;

        public static void Quit() => isPlaying = false;
    }

    // Kept as key=value lines in the file that PLAYERPREFS_FILE names, else ~/.playerprefs
    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs;
        static string loadedPath;

        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");

        static Dictionary<string, int> Prefs()
        {
            if (loadedPath != Path)
            {
                loadedPath = Path;
                prefs = File.Exists(Path) ? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
            }
            return prefs;
        }

        public static void SetInt(string key, int value) => Prefs()[key] = value;
        public static int GetInt(string key, int defaultValue) => Prefs().GetValueOrDefault(key, defaultValue);
        public static void Save() => File.WriteAllLines(Path, Prefs().Select(p => p.Key + "=" + p.Value));
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
    }
}
