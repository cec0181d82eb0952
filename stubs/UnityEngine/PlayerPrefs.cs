// Stands in for the Unity engine: saved ints and strings, written to a file the host names.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string file;

        internal static void Load(string path)
        {
            file = path;
            store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
        }

        static void Save() => File.WriteAllText(file, JsonSerializer.Serialize(store));

        public static int GetInt(string key) => store.ints.TryGetValue(key, out int value) ? value : 0;

        public static string GetString(string key) => store.strings.TryGetValue(key, out string value) ? value : "";

        /// <summary>
        /// Each set writes the file at once in this stub. Unity writes on quit or on
        /// PlayerPrefs.Save.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            store.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            store.strings[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
    }
}
