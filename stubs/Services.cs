// Stand-in for Unity's PlayerPrefs, Resources and SceneManager, which are not rebuilt: prefs are kept
// as key=value lines in PlayerPrefs.txt beside the program, resources are the files under the
// Resources folder beside it, and scenes are built by what the host registered.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? Engine.ReadPairs(FilePath) : new Dictionary<string, string>();
                return values;
            }
        }

        static string Get(string key)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        static void Set(string key, IConvertible value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
            // Every set rewrites the file at once, unlike Unity, which writes prefs to disk only
            // on Save or on quit.
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key) == null ? defaultValue : int.Parse(Get(key), CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Get(key) == null ? defaultValue : float.Parse(Get(key), CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FilePath);
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = !Directory.Exists(root) ? null : Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => Path.ChangeExtension(Path.GetRelativePath(root, f), null) == path.Replace('\\', '/'));
            if (file == null)
                return null;
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { bytes = File.ReadAllBytes(file) } : typeof(T) == typeof(AudioClip) ? new AudioClip() : null;
            if (asset != null)
                asset.name = Path.GetFileNameWithoutExtension(file);
            return asset as T;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject obj in Engine.Objects.ToList())
            {
                Object.Destroy(obj);
            }
            // The scene is rebuilt at once, whereas Unity finishes a LoadScene only in the next
            // frame.
            Scenes[sceneBuildIndex]();
        }
    }
}
