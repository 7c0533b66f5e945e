// Stand-in for Unity's PlayerPrefs: int and float values by key, kept in the file
// PlayerPrefs.json under Application.persistentDataPath and written at each change,
// so they survive to the next run.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
        }

        private static Store _store;
        private static string _loadedFrom;

        private static string FilePath
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            }
        }

        private static Store Current
        {
            get
            {
                string path = FilePath;
                if (_store == null || _loadedFrom != path)
                {
                    _store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                    _loadedFrom = path;
                }
                return _store;
            }
        }

        private static void Write()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Current));
        }

        public static void DeleteAll()
        {
            Current.Ints.Clear();
            Current.Floats.Clear();
            Write();
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Current.Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Current.Ints.ContainsKey(key) || Current.Floats.ContainsKey(key);
        }

        public static void SetFloat(string key, float value)
        {
            Current.Ints.Remove(key);
            Current.Floats[key] = value;
            Write();
        }

        public static void SetInt(string key, int value)
        {
            Current.Floats.Remove(key);
            Current.Ints[key] = value;
            Write();
        }

        /// <summary>Forgets what was read, so the next access reads the file again (Simulation.Reset).</summary>
        internal static void Unload()
        {
            _store = null;
            _loadedFrom = null;
        }
    }
}
