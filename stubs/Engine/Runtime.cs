// Stand-in for the game engine's runtime services (UnityEngine, 4.x era): time, touch input, screen, GUI,
// saved preferences, level loading, logging and web requests, written from what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
    public static class Time {
        internal static double now;
        internal static int frameCount;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        /// <summary>0 freezes both time and deltaTime.</summary>
        public static float timeScale = 1;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public Touch(Vector2 position, TouchPhase phase) { this.position = position; this.phase = phase; }
        /// <summary>Pixels from the bottom left.</summary>
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    public static class Input {
        internal static Touch[] current = new Touch[0];
        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static Touch GetTouch(int index) => current[index];
    }

    public static class Screen {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Debug {
        public static void Log(object message) => EngineLoop.Print(message?.ToString() ?? "Null");
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application {
        internal static int? pendingLevel;
        public static int loadedLevel { get; internal set; }
        /// <summary>The level is loaded after the frame.</summary>
        public static void LoadLevel(int index) => pendingLevel = index;
    }

    /// <summary>Kept between runs in one file, when EngineLoop.Reset is given its path.</summary>
    public static class PlayerPrefs {
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        static string file;
        static bool dirty;

        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : string.Empty;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? string.Empty);
        static void Set(string key, object value) { values[key] = value; dirty = true; }

        internal static IEnumerable<KeyValuePair<string, object>> All => values;

        internal static void Open(string path) {
            values.Clear();
            file = path;
            dirty = false;
            if (path == null || !File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path)) {
                var f = line.Split('\t', 3);
                if (f.Length < 3) continue;
                values[f[0]] = f[1] == "int" ? int.Parse(f[2]) : f[1] == "float" ? float.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture) : f[2];
            }
        }

        internal static void SaveIfDirty() {
            if (!dirty || file == null) return;
            dirty = false;
            File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t"
                + Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)));
        }
    }

    public class GUIStyle { }

    public enum ScaleMode { StretchToFill }

    /// <summary>Remembers what is drawn each frame; GUI y counts from the top.</summary>
    public static class GUI {
        public static void Box(Rect position, string text, GUIStyle style) => EngineLoop.Drawn.Add(("box", position, text));

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => EngineLoop.Drawn.Add(("texture", position, image?.name));

        /// <summary>True in the frame a touch ends inside its rect.</summary>
        public static bool Button(Rect position, string text, GUIStyle style) {
            EngineLoop.Drawn.Add(("button", position, text));
            return EngineLoop.guiEvent && Input.current.Any(t => t.phase == TouchPhase.Ended && position.Contains(new Vector2(t.position.x, Screen.height - t.position.y)));
        }
        public static bool Button(Rect position, Texture image, GUIStyle style) => Button(position, image?.name, style);

        /// <summary>Returns what the player typed, cut to maxLength.</summary>
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style) {
            if (EngineLoop.typed != null) { text = EngineLoop.typed; EngineLoop.typed = null; }
            if (text.Length > maxLength) text = text.Substring(0, maxLength);
            EngineLoop.Drawn.Add(("field", position, text));
            return text;
        }
    }

    /// <summary>
    /// A real HTTP GET. The scripts name fixed hosts: BaseUrl (setting WWW_BASE_URL) takes the place of
    /// their scheme and host, keeping the path.
    /// </summary>
    public class WWW {
        public static string BaseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL") ?? "http://127.0.0.1:8080";
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly Task<string> fetch;

        public WWW(string url) {
            string target = BaseUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
            fetch = Task.Run(() => {
                try {
                    using var answer = client.Send(new HttpRequestMessage(HttpMethod.Get, target));
                    return answer.IsSuccessStatusCode ? new StreamReader(answer.Content.ReadAsStream()).ReadToEnd() : string.Empty;
                } catch (Exception) {
                    return string.Empty;
                }
            });
        }

        /// <summary>The body, or "" when the request failed.</summary>
        public string text => fetch.Result;
    }
}
