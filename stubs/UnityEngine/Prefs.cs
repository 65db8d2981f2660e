// Stand-in for Unity's Application.persistentDataPath, PlayerPrefs (kept in PlayerPrefs.txt in that folder),
// Resources (blank placeholders: there is no art) and QualitySettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        static string path;
        public static string persistentDataPath
        {
            get
            {
                path ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SpaceFamily");
                Directory.CreateDirectory(path);
                return path;
            }
            set => path = value;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        // Lines "i|f <tab> key <tab> value", read on first use (and again when the folder changes).
        static Dictionary<string, object> Data
        {
            get
            {
                string f = FilePath;
                if (data != null && loadedFrom == f) return data;
                data = new Dictionary<string, object>();
                loadedFrom = f;
                if (File.Exists(f))
                    foreach (string[] l in File.ReadAllLines(f).Select(l => l.Split('\t')).Where(l => l.Length == 3))
                        data[l[1]] = l[0] == "i" ? (object)int.Parse(l[2], CultureInfo.InvariantCulture) : float.Parse(l[2], CultureInfo.InvariantCulture);
                return data;
            }
        }
        internal static void Reload() => data = null;

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) { Data[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Data[key] = value; Save(); }
        public static void Save() =>
            File.WriteAllLines(FilePath, Data.Select(kv => (kv.Value is int ? "i\t" : "f\t") + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => typeof(T) == typeof(Sprite) ? (T)(Object)new Sprite { name = path } : null;
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }
}
