// Stand-in for Unity's JsonUtility, PlayerPrefs, ScriptableObject and the asset types. PlayerPrefs
// persist in one JSON file (PLAYERPREFS_PATH, default PlayerPrefs.json in the working folder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                {
                    Serialization.Write(writer, obj, obj.GetType());
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            object result = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, result);
            return result;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                Serialization.Fill(objectToOverwrite, document.RootElement, null);
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.json"; }
        }

        internal static void Reload()
        {
            values = null;
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(FilePath)))
                        {
                            foreach (JsonProperty section in document.RootElement.EnumerateObject())
                            {
                                foreach (JsonProperty p in section.Value.EnumerateObject())
                                {
                                    values[p.Name] = section.Name == "strings" ? (object)p.Value.GetString()
                                        : section.Name == "ints" ? (object)p.Value.GetInt32() : (object)p.Value.GetSingle();
                                }
                            }
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Unlike Unity, which keeps changes in memory until Save is called or the application
            // quits, this stub rewrites the whole file on every Set.
            Save();
        }

        public static void Save()
        {
            Dictionary<string, Dictionary<string, object>> sections = new Dictionary<string, Dictionary<string, object>>
            {
                { "ints", new Dictionary<string, object>() }, { "floats", new Dictionary<string, object>() }, { "strings", new Dictionary<string, object>() }
            };
            foreach (KeyValuePair<string, object> pair in Values)
            {
                sections[pair.Value is int ? "ints" : pair.Value is float ? "floats" : "strings"][pair.Key] = pair.Value;
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(sections, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.InitializeDefaults(instance);
            instance.name = "";
            return instance;
        }
    }

    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }

        public byte[] bytes
        {
            // This stub returns the text re-encoded as UTF-8, unlike Unity, which returns the
            // asset's raw bytes, so binary content does not survive here.
            get { return Encoding.UTF8.GetBytes(content); }
        }

        public override string ToString()
        {
            return content;
        }
    }

    /// <summary>Art is not shipped: sprites, textures, materials and sounds are blank placeholders.</summary>
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object { }
}
