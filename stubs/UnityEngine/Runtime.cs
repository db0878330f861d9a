// Stand-in for the engine's services (UnityEngine): Time, Input, Screen, Application, Debug, PlayerPrefs,
// Resources, SystemInfo and WWW, reading and writing real files and making real HTTP requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public const float frameTime = 1f / 60f;
        static double scaled, unscaled;
        internal static double fixedPending;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = frameTime;
        public static int frameCount { get; private set; }
        public static float time => (float)scaled;
        public static float unscaledTime => (float)unscaled;
        /// <summary>
        /// Every frame lasts exactly 1/60 s times timeScale here, however long it really took,
        /// while Unity measures each frame.
        /// </summary>
        public static float deltaTime => frameTime * timeScale;
        public static float unscaledDeltaTime => frameTime;

        internal static void Advance()
        {
            frameCount++;
            scaled += (double)frameTime * timeScale;
            unscaled += frameTime;
            fixedPending += (double)frameTime * timeScale;
        }
    }

    public static class Input
    {
        static bool pressed, wasPressed;
        public static bool pressedByHost;
        public static Vector3 mousePosition;
        /// <summary>
        /// Only button 0 is ever reported; other buttons always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !wasPressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && wasPressed;

        internal static void Advance()
        {
            wasPressed = pressed;
            pressed = pressedByHost;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, while Unity reports the real screen.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform => RuntimePlatform.Android;

        // the folder named by PERSISTENT_DATA_PATH, else one under the user's home
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ski-racer");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only prints the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) =>
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message + " (in " + exception.TargetSite?.DeclaringType?.Name + "." + exception.TargetSite?.Name + ")");
        /// <summary>
        /// Draws nothing; Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string file;

        static Dictionary<string, string> Values()
        {
            string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
            if (values == null || file != path)
            {
                file = path;
                values = File.Exists(path)
                    ? File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
            }
            return values;
        }

        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        /// <summary>
        /// Changes stay in memory until Save; unlike Unity, nothing writes them on quit.
        /// </summary>
        public static void SetInt(string key, int value) => Values()[key] = value.ToString();
        public static void Save()
        {
            var saved = Values();
            File.WriteAllLines(file, saved.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    // Reads src/Resources as copied to the output: a .asset file is a script's object in JSON
    // ({"m_Script": class name, field: value, ...}); any other file is a TextAsset.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path)
                : null;
            if (file == null) return null;
            if (Path.GetExtension(file) != ".asset") return new TextAsset(File.ReadAllText(file));
            using var json = JsonDocument.Parse(File.ReadAllText(file));
            string script = json.RootElement.GetProperty("m_Script").GetString();
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).First(t => t != null);
            var asset = ScriptableObject.CreateInstance(type);
            asset.name = path;
            foreach (var property in json.RootElement.EnumerateObject())
            {
                FieldInfo field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field?.SetValue(asset, property.Value.Deserialize(field.FieldType, new JsonSerializerOptions { IncludeFields = true }));
            }
            return asset;
        }
    }

    public static class SystemInfo
    {
        // as in the engine, on its own thread only
        public static string deviceUniqueIdentifier => System.Threading.Thread.CurrentThread != Engine.thread
            ? throw new InvalidOperationException("get_deviceUniqueIdentifier can only be called from the main thread.")
            : Convert.ToHexString(
            System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    // A real HTTP GET, finished in the constructor; http_proxy (or HTTP_PROXY) names the proxy to go through.
    public class WWW : IDisposable
    {
        public string error { get; }
        /// <summary>
        /// Always true, since the request ends inside the constructor; Unity's WWW runs
        /// asynchronously and reads false until it finishes.
        /// </summary>
        public bool isDone => true;

        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
            using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            try
            {
                using var response = client.GetAsync(url).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.InnerException?.Message ?? e.Message;
            }
        }

        public void Dispose() { }
    }
}
