// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value settings kept in "playerprefs.json" in the
// data folder (Application.persistentDataPath), read at first use, written by Save() and at shutdown.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Store Data
        {
            get
            {
                if (store != null) return store;
                store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
                return store;
            }
        }

        static void Forget(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value) { Forget(key); Data.ints[key] = value; }
        public static void SetString(string key, string value) { Forget(key); Data.strings[key] = value ?? ""; }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static void DeleteKey(string key) => Forget(key);

        public static void Save()
        {
            if (store != null) File.WriteAllText(FilePath, JsonConvert.SerializeObject(store, Formatting.Indented));
        }

        internal static void Reset() => store = null;
    }
}
