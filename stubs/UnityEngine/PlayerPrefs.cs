// Stand-in for Unity's UnityEngine.PlayerPrefs: string keys kept in <persistentDataPath>/PlayerPrefs.json, written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly object sync = new object();
        private static Dictionary<string, string> values = new Dictionary<string, string>();
        private static string loadedFile;

        public static void SetString(string key, string value)
        {
            lock (sync)
            {
                Load()[key] = value;
                Save();
            }
        }

        /// <summary>
        /// The stored value, or defaultValue (null included) when the key is missing.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            lock (sync)
            {
                string value;
                return Load().TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static void DeleteAll()
        {
            lock (sync)
            {
                Load().Clear();
                Save();
            }
        }

        /// <summary>
        /// Reads the file again whenever persistentDataPath points somewhere else.
        /// </summary>
        private static Dictionary<string, string> Load()
        {
            string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (file != loadedFile)
            {
                loadedFile = file;
                values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
            }
            return values;
        }

        private static void Save()
        {
            File.WriteAllText(loadedFile, JsonSerializer.Serialize(values));
        }
    }
}
