// Stand-in for Unity's engine core (engine not available here): PlayerPrefs kept as JSON in persistentDataPath/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_LoadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath;
                if (s_Values == null || s_LoadedFrom != file)
                {
                    s_Values = Load(file);
                    s_LoadedFrom = file;
                }
                return s_Values;
            }
        }

        static Dictionary<string, object> Load(string file)
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(file))
            {
                return values;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        JsonElement type = p.Value.GetProperty("type");
                        JsonElement value = p.Value.GetProperty("value");
                        switch (type.GetString())
                        {
                            case "int": values[p.Name] = value.GetInt32(); break;
                            case "float": values[p.Name] = value.GetSingle(); break;
                            default: values[p.Name] = value.GetString(); break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + e.Message);
            }
            return values;
        }

        public static void Save()
        {
            Dictionary<string, object> values = Values;
            var root = new Dictionary<string, Dictionary<string, object>>();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                root[kv.Key] = new Dictionary<string, object> { { "type", type }, { "value", kv.Value } };
            }
            try
            {
                File.WriteAllText(s_LoadedFrom, JsonSerializer.Serialize(root));
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: could not write " + s_LoadedFrom + ": " + e.Message);
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every SetInt writes the file at once in this stub. Unity keeps changes in memory
            // until Save is called or the application quits.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        // the next access reads the file again
        internal static void Forget()
        {
            s_Values = null;
            s_LoadedFrom = null;
        }
    }
}
