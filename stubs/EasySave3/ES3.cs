// Stand-in for Easy Save 3's ES3 class (asset not available here): keys saved as JSON in SaveFile.es3 under Application.persistentDataPath, via Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES3
{
    public const string DefaultFileName = "SaveFile.es3";

    private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
    {
        ContractResolver = new ES3Types.ES3ContractResolver(),
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        // Loaded values replace what a field starts with, as Unity's deserialisation does (no appending to lists).
        ObjectCreationHandling = ObjectCreationHandling.Replace,
        TypeNameHandling = TypeNameHandling.None
    });

    public static void Save<T>(string key, T value)
    {
        Save(key, value, DefaultFileName);
    }

    private static void Save<T>(string key, T value, string filePath)
    {
        JObject root = ReadFile(filePath);
        root[key] = new JObject
        {
            ["__type"] = typeof(T).ToString(),
            ["value"] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer)
        };
        WriteFile(filePath, root);
    }

    public static T Load<T>(string key)
    {
        return Load<T>(key, DefaultFileName);
    }

    private static T Load<T>(string key, string filePath)
    {
        JToken entry = ReadFile(filePath)[key];
        // When no save file exists, ReadFile gives an empty root, so Load throws
        // KeyNotFoundException here, where Easy Save 3 throws FileNotFoundException for a missing
        // file.
        if (entry == null)
        {
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + FullPath(filePath) + "\"");
        }
        JToken value = entry["value"];
        return value == null || value.Type == JTokenType.Null ? default(T) : value.ToObject<T>(serializer);
    }

    public static bool KeyExists(string key)
    {
        return KeyExists(key, DefaultFileName);
    }

    private static bool KeyExists(string key, string filePath)
    {
        return ReadFile(filePath)[key] != null;
    }

    // Relative paths are under persistentDataPath, read at each call so a changed setting is followed.
    private static string FullPath(string filePath)
    {
        return Path.Combine(Application.persistentDataPath, string.IsNullOrEmpty(filePath) ? DefaultFileName : filePath);
    }

    private static JObject ReadFile(string filePath)
    {
        string path = FullPath(filePath);
        if (!File.Exists(path))
        {
            return new JObject();
        }
        string text = File.ReadAllText(path, Encoding.UTF8);
        return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
    }

    private static void WriteFile(string filePath, JObject root)
    {
        string path = FullPath(filePath);
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        // The file is overwritten in place, while Easy Save 3 writes to a temporary file first and
        // replaces the old file only once that write has finished.
        File.WriteAllText(path, root.ToString(Formatting.Indented), Encoding.UTF8);
    }
}
