// Stand-in for the Unity engine (UnityEngine): time, the application and its scenes, the screen,
// saved preferences (a plain text file in the device's saved-data folder), the console and touch input
// (fed by the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static float frameDelta;
        static float savedDelta;

        public static float time { get; private set; }
        public static float fixedTime { get; private set; }
        /// <summary>
        /// This is fixed at 0.02, Unity's default, with no setter, unlike Unity, where it can be
        /// set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// This equals deltaTime here, unlike Unity, which smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        /// <summary>
        /// This is always one sixtieth of a second here, unlike Unity, which measures the real
        /// frame time.
        /// </summary>
        public static float unscaledDeltaTime { get { return 1f / 60f; } }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void BeginFrame()
        {
            frameCount++;
            frameDelta = unscaledDeltaTime * scale;
            deltaTime = frameDelta;
            time += frameDelta;
        }

        internal static void BeginFixed()
        {
            fixedTime += fixedDeltaTime;
            savedDelta = deltaTime;
            deltaTime = fixedDeltaTime;
        }

        internal static void EndFixed() { deltaTime = savedDelta; }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static string loadedLevelName { get; internal set; }

        public static bool isPlaying { get { return true; } }

        public static string persistentDataPath { get { return Host.DataPath; } }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { Host.RequestLoad(name); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is a fixed 1136 by 640 here, unlike Unity, which reports the actual screen
        /// size.
        /// </summary>
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
    }

    public static class Debug
    {
        static object gate = new object();

        public static void Log(object message) { Write(message); }

        public static void LogWarning(object message) { Write("WARNING: " + message); }

        public static void LogError(object message) { Write("ERROR: " + message); }

        public static void LogException(Exception exception) { Write("EXCEPTION: " + exception); }

        static void Write(object message)
        {
            lock (gate)
                Console.WriteLine(message);
        }
    }

    /// <summary>Kept in prefs.txt in the saved-data folder, one "kind key value" line each.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static object gate = new object();

        static string FilePath { get { return Path.Combine(Host.DataPath, "prefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 2)
                                values[Unescape(parts[0])] = Unescape(parts[1]);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            string s = Get(key);
            return s != null && int.TryParse(s, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static void Save()
        {
            lock (gate)
            {
                StringBuilder b = new StringBuilder();
                foreach (KeyValuePair<string, string> kv in Values)
                    b.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
                File.WriteAllText(FilePath, b.ToString());
            }
        }

        static string Get(string key)
        {
            lock (gate)
            {
                string s;
                return Values.TryGetValue(key, out s) ? s : null;
            }
        }

        static void Set(string key, string value)
        {
            lock (gate)
            {
                Values[key] = value;
                // Every set rewrites the whole file at once here, unlike Unity, which holds
                // changes until Save is called or the application quits.
                Save();
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
                }
                else
                {
                    b.Append(s[i]);
                }
            }
            return b.ToString();
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static Touch[] current;
        static Vector3 mouse;

        public static Touch[] touches { get { return (Touch[])(current ?? new Touch[0]).Clone(); } }

        public static int touchCount { get { return current == null ? 0 : current.Length; } }

        public static Touch GetTouch(int index) { return current[index]; }

        /// <summary>The first finger stands for the mouse, as on a device.</summary>
        public static Vector3 mousePosition { get { return mouse; } }

        /// <summary>
        /// This is always 0 for any name here, unlike Unity, which reads the configured input axis.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }

        internal static void SetFrame(Touch[] frameTouches)
        {
            current = frameTouches;
            if (current != null && current.Length > 0)
                mouse = current[0].position;
        }
    }
}
