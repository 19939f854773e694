// Stand-in for the Unity engine (no Unity runs here): platform, files, saved preferences, logging
// and the small value types, with only the members that the game's scripts, Fader and the example
// call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public enum SystemLanguage
    {
        English,
        Italian
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Read from the environment variable UNITY_PLATFORM on each call; LinuxPlayer when unset.
        /// </summary>
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform result;
                return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out result) ? result : RuntimePlatform.LinuxPlayer;
            }
        }

        public static SystemLanguage systemLanguage
        {
            // Taken from LANG here, Italian when it starts with "it" and English otherwise; Unity
            // reads the device's language and knows many more.
            get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("it") ? SystemLanguage.Italian : SystemLanguage.English; }
        }

        public static string streamingAssetsPath
        {
            // A StreamingAssets folder beside the program here; in Unity the location depends on
            // the platform, and on Android it lies inside the package.
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        /// <summary>
        /// No browser here: prints the address.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Opening " + url);
        }

        internal static void Quitting()
        {
            if (quitting != null)
            {
                quitting();
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard output here; Unity sends it to its own log and console.
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Mathf
    {
        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }
    }

    /// <summary>
    /// Reads the file at once.
    /// </summary>
    public class WWW
    {
        public bool isDone { get; private set; }
        public string text { get; private set; }

        public WWW(string url)
        {
            text = File.Exists(url) ? File.ReadAllText(url) : string.Empty;
            isDone = true;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Fills public fields.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    /// <summary>
    /// Kept in a file under the user's application-data folder, so saved data survives a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string path
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity-stand-in", "playerprefs.json"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(Values));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>
        /// At quit: saves, and the next run reads the file again.
        /// </summary>
        internal static void Unload()
        {
            if (values != null)
            {
                Save();
                values = null;
            }
        }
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

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
