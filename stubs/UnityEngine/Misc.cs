// Stand-in for the rest of the Unity engine the scripts touch: Debug, PlayerPrefs, Resources, GUI, Handheld, WWW, attributes and enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Output.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Log("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Log("Error: " + message);
        }

        /// <summary>
        /// Empty in this stub, so nothing is drawn, while Unity draws the line in the Scene view
        /// for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f)
        {
        }

        /// <summary>
        /// Also empty here, whereas Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f)
        {
        }
    }

    /// <summary>
    /// Holds only integer keys, in a tab-separated text file under Engine.DataPath that is read
    /// again whenever that path changes; Unity also stores floats and strings and uses the
    /// platform's own preference storage.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Engine.DataPath, "PlayerPrefs.txt"); }
        }

        static void Ensure()
        {
            if (loadedFrom == Engine.DataPath)
                return;
            loadedFrom = Engine.DataPath;
            values.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3 || parts[0] != "i")
                    continue;
                values[Unescape(parts[1])] = int.Parse(parts[2]);
            }
        }

        static void Write()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, int> pair in values)
                sb.Append("i\t").Append(Escape(pair.Key)).Append('\t').Append(pair.Value).Append('\n');
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length)
                {
                    sb.Append(s[i]);
                    continue;
                }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            Ensure();
            int v;
            return values.TryGetValue(key, out v) ? v : defaultValue;
        }

        /// <summary>
        /// Rewrites the whole file on every call, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Ensure();
            values[key] = value;
            Write();
        }
    }

    public class AsyncOperation
    {
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".xml", ".bytes", ".json" };
        static readonly string[] imageExtensions = { ".png", ".jpg" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found = Engine.FindResource(path);
            if (found != null && systemTypeInstance.IsInstanceOfType(found))
                return found;
            string basePath = Path.Combine(Engine.ResourcesPath, path);
            string assetName = Path.GetFileName(path);
            foreach (string ext in textExtensions)
            {
                if (File.Exists(basePath + ext) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                    return new TextAsset(File.ReadAllBytes(basePath + ext)) { name = assetName };
            }
            foreach (string ext in imageExtensions)
            {
                if (File.Exists(basePath + ext) && systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
                {
                    Texture2D texture = new Texture2D(4, 4) { name = assetName };
                    texture.LoadImage(File.ReadAllBytes(basePath + ext));
                    return texture;
                }
            }
            return null;
        }

        /// <summary>
        /// Unloads nothing here, unlike Unity, which frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    public class GUIStyle
    {
    }

    public static class GUI
    {
        static string shown;
        static int shownFrame;

        // The start has no screen: a label is written out when it appears or its text changes.
        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (text != shown || (Engine.frameCount != shownFrame && Engine.frameCount != shownFrame + 1))
                Engine.Output.WriteLine("GUI: " + text);
            shown = text;
            shownFrame = Engine.frameCount;
        }

        /// <summary>
        /// Draws nothing and returns the value unchanged, so it never moves, unlike Unity, where
        /// the user can drag the thumb.
        /// </summary>
        public static float Slider(Rect position, float value, float size, float start, float end, GUIStyle slider, GUIStyle thumb, bool horiz, int id)
        {
            return value;
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public static class Handheld
    {
        /// <summary>
        /// Only prints the path and ignores the colour and control mode, while Unity plays the
        /// movie full screen.
        /// </summary>
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Engine.Output.WriteLine("Movie: " + path);
        }
    }

    public class WWWForm
    {
        readonly List<(string field, byte[] data, string fileName, string mime)> files = new List<(string, byte[], string, string)>();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            files.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        internal HttpContent Build()
        {
            MultipartFormDataContent content = new MultipartFormDataContent();
            foreach (var f in files)
            {
                ByteArrayContent part = new ByteArrayContent(f.data);
                part.Headers.ContentType = new MediaTypeHeaderValue(f.mime);
                part.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data") { Name = "\"" + f.field + "\"", FileName = "\"" + f.fileName + "\"" };
                content.Add(part);
            }
            return content;
        }
    }

    public class WWW
    {
        /// <summary>Our own setting: a proxy such as "http://127.0.0.1:8085" for the requests made from now on; null leaves the http_proxy environment (read once) in charge.</summary>
        public static string Proxy;
        static HttpClient client = new HttpClient();
        static string clientProxy;
        volatile bool done;
        string failure;
        byte[] body = new byte[0];

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            HttpContent content = form == null ? null : form.Build();
            if (Proxy != clientProxy)
            {
                clientProxy = Proxy;
                client = Proxy == null ? new HttpClient() : new HttpClient(new HttpClientHandler { Proxy = new System.Net.WebProxy(Proxy), UseProxy = true });
            }
            HttpClient http = client;
            Task.Run(() => Fetch(http, url, content));
        }

        async Task Fetch(HttpClient http, string address, HttpContent content)
        {
            try
            {
                HttpResponseMessage response = content == null ? await http.GetAsync(address) : await http.PostAsync(address, content);
                body = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode)
                    failure = "HTTP " + (int)response.StatusCode;
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        public string error
        {
            get { return done ? failure : null; }
        }

        public byte[] bytes
        {
            get { return done ? body : new byte[0]; }
        }

        public string text
        {
            get { return done ? Encoding.UTF8.GetString(body) : string.Empty; }
        }

        /// <summary>
        /// Jumps straight from 0 to 1 on completion, whereas Unity's value rises as the download
        /// proceeds.
        /// </summary>
        public float progress
        {
            get { return done ? 1f : 0f; }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public enum Space
    {
        World = 0,
        Self = 1
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }
}
