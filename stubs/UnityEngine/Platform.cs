// Stand-in for Unity's platform services: Application, Input, Debug, PlayerPrefs (kept in a file under
// Application.persistentDataPath), Resources (placeholder art beside the game's assembly) and WWW (a real
// HTTP GET that follows the usual http_proxy setting).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum SystemLanguage { English, German, Polish, Unknown }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, WindowsPlayer, LinuxPlayer }

    public enum KeyCode { None, Escape, Return, Space }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in");

        /// <summary>Where PlayerPrefs are saved; setting it reads the prefs from the new folder at next use.</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            // Unity's persistentDataPath has no setter; this stub lets it be changed.
            set
            {
                dataPath = value;
                PlayerPrefs.Unload();
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "pl": return SystemLanguage.Polish;
                    case "de": return SystemLanguage.German;
                    // Every other culture gives Unknown here, while Unity reports many more
                    // languages.
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// The URL is only printed to the console here, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }

        /// <summary>Saves PlayerPrefs and asks the loop to end.</summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.quitRequested = true;
        }
    }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>The stand-in's own: a key pressed now reads as down in the next frame.</summary>
        public static void Press(KeyCode key) { pressed.Add(key); }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    public static class Debug
    {
        internal static readonly List<string> log = new List<string>();

        /// <summary>
        /// Messages are only kept in the log list in this stub and go to no console, unlike Unity.
        /// </summary>
        public static void Log(object message) { log.Add("" + message); }

        public static void LogError(object message) { log.Add("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = Read();
                return values;
            }
        }

        internal static void Unload() { values = null; }

        static Dictionary<string, object> Read()
        {
            var read = new Dictionary<string, object>();
            if (!File.Exists(FilePath))
                return read;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
            {
                foreach (JsonProperty p in doc.RootElement.GetProperty("ints").EnumerateObject())
                    read[p.Name] = p.Value.GetInt32();
                foreach (JsonProperty p in doc.RootElement.GetProperty("floats").EnumerateObject())
                    read[p.Name] = p.Value.GetSingle();
                foreach (JsonProperty p in doc.RootElement.GetProperty("strings").EnumerateObject())
                    read[p.Name] = p.Value.GetString();
            }
            return read;
        }

        public static void Save()
        {
            Func<Type, SortedDictionary<string, object>> part = t =>
                new SortedDictionary<string, object>(Values.Where(v => v.Value.GetType() == t).ToDictionary(v => v.Key, v => v.Value));
            var data = new Dictionary<string, object> { { "ints", part(typeof(int)) }, { "floats", part(typeof(float)) }, { "strings", part(typeof(string)) } };
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void DeleteAll() { Values.Clear(); }

        public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int ? (int)v : 0; }

        public static float GetFloat(string key) { return Values.TryGetValue(key, out object v) && v is float ? (float)v : 0f; }

        public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string ? (string)v : ""; }

        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static void SetString(string key, string value) { Values[key] = value; }
    }

    public static class Resources
    {
        /// <summary>A Sprite named after the path when Resources/&lt;path&gt;.png ships beside the game, else null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance != typeof(Sprite) || !File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")))
                return null;
            return new Sprite { name = path };
        }
    }

    public class WWW
    {
        readonly Task<string> request;

        public WWW(string url) { request = Get(url); }

        static async Task<string> Get(string url)
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
            using (HttpResponseMessage response = await client.GetAsync(url))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }

        public bool isDone { get { return request.IsCompleted; } }

        /// <summary>Null on success (and while the answer is awaited).</summary>
        public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }
    }
}
