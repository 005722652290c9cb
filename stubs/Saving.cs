// Stand-in for the game engine's saved preferences and JSON serialisation. PlayerPrefs live in a
// file in the save folder, so they last from one run to the next; JsonUtility hands on to
// Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Saved
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
        }

        static Saved saved;
        static string file;

        // Read again whenever the save folder changes.
        static Saved Data
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != file)
                {
                    file = path;
                    saved = File.Exists(path) ? JsonConvert.DeserializeObject<Saved>(File.ReadAllText(path)) : new Saved();
                }
                return saved;
            }
        }

        static void Save() => File.WriteAllText(file, JsonConvert.SerializeObject(saved, Formatting.Indented));

        // A missing key reads 0.
        public static int GetInt(string key) => Data.ints.TryGetValue(key, out var value) ? value : 0;
        public static float GetFloat(string key) => Data.floats.TryGetValue(key, out var value) ? value : 0f;

        public static void SetInt(string key, int value)
        {
            Data.floats.Remove(key);
            saved.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Data.ints.Remove(key);
            saved.floats[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            saved.floats.Remove(key);
            Save();
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None);

        // A number read into a string field becomes its text.
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
