// Stand-in for Unity's scene loading, Resources, assets (TextAsset, Sprite, AudioClip) and PlayerPrefs
// (not Unity's code). Scenes and prefabs are the layout files copied beside the build output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly string[] buildOrder = { "InitScene", "LoginScene", "MainScene", "BattleScene" };
        static Scene active = new Scene { buildIndex = -1, name = "" };
        internal static string pending;

        public static Scene GetActiveScene() => active;

        /// <summary>Loads at the end of this frame; a path like "Scenes/MainScene" names the scene by its last part.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;
        public static void LoadScene(int sceneBuildIndex) => pending = buildOrder[sceneBuildIndex];

        internal static void Clear() { active = new Scene { buildIndex = -1, name = "" }; pending = null; }

        // Destroys all but DontDestroyOnLoad objects, builds Scenes/<name>.layout, then sends
        // OnLevelWasLoaded(buildIndex) to every active MonoBehaviour when asked.
        internal static void LoadNow(string sceneName, bool sendLevelLoaded)
        {
            string name = sceneName.Substring(sceneName.LastIndexOf('/') + 1);
            string file = Path.Combine(AppContext.BaseDirectory, "Scenes", name + ".layout");
            if (!File.Exists(file)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no " + file); return; }
            foreach (GameObject go in Engine.objects.Where(o => o.transform.parent == null && !o.keep).ToList()) Engine.DestroyNow(go);
            active = new Scene { buildIndex = Array.IndexOf(buildOrder, name), name = name };
            Layout.LoadScene(file);
            if (sendLevelLoaded)
                foreach (MonoBehaviour mb in Engine.ActiveComponents<MonoBehaviour>())
                    Engine.Call(mb, "OnLevelWasLoaded", active.buildIndex);
        }
    }
}

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() => text;
    }

    /// <summary>
    /// Holds only its name, set by Resources.Load; unlike Unity's Sprite it has no texture, rect or
    /// pivot.
    /// </summary>
    public class Sprite : Object { }

    /// <summary>
    /// Holds only its name and no sound data, unlike Unity's AudioClip.
    /// </summary>
    public class AudioClip : Object { }

    /// <summary>Assets from the Resources folder beside the build output: a prefab from its .layout file,
    /// a TextAsset from a text file, an AudioClip or Sprite from a placeholder file; missing gives null.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, string[]> files = new Dictionary<string, string[]>();   // the files of each path asked for

        internal static void Clear() { cache.Clear(); files.Clear(); }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.GetFileName(path);
            if (!files.TryGetValue(path, out string[] found))
            {
                string dir = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
                files[path] = found = !Directory.Exists(dir) ? new string[0]
                    : Directory.GetFiles(dir, file + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == file).OrderBy(f => f).ToArray();
            }
            foreach (string f in found)
            {
                if (!cache.TryGetValue(f, out Object asset) || asset == null)
                {
                    asset = Path.GetExtension(f).ToLowerInvariant() switch
                    {
                        ".layout" => Layout.LoadPrefab(f),
                        ".xml" or ".txt" or ".json" or ".csv" or ".bytes" => new TextAsset { text = File.ReadAllText(f) },
                        ".wav" or ".ogg" or ".mp3" => new AudioClip(),
                        ".png" or ".jpg" => new Sprite(),
                        _ => null,
                    };
                    if (asset is null) continue;
                    asset.name = file;
                    cache[f] = asset;
                }
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }
    }

    /// <summary>Kept in a plain file ("key\ttype\tvalue" lines), written on every change. The path is
    /// $UNITY_PLAYERPREFS, else ~/.unity-standin/playerprefs.txt.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        static string FilePath =>
            Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") is string p && p.Length > 0 ? p
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", "playerprefs.txt");

        internal static void Forget() => data = null;

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] f = line.Split('\t');
                        if (f.Length != 3) continue;
                        string v = Unescape(f[2]);
                        data[Unescape(f[0])] = f[1] == "int" ? int.Parse(v, CultureInfo.InvariantCulture) : v;
                    }
                return data;
            }
        }

        public static void SetInt(string key, int value) => Put(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetString(string key, string value) => Put(key, value ?? "");
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }

        /// <summary>
        /// Unity keeps changes in memory until PlayerPrefs.Save or application quit; here every set
        /// rewrites the whole file at once, so each call costs a full write.
        /// </summary>
        static void Put(string key, object value) { Data[key] = value; Save(); }

        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Data)
            {
                string type = kv.Value is int ? "int" : "string";
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t')
                  .Append(Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, sb.ToString());
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
