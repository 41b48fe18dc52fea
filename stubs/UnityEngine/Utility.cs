// Stand-in for the Unity engine: Debug, PlayerPrefs (kept in a file) and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            // Messages go to standard error here, not to Unity's console.
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    // Keeps the preferences in a JSON file at path, written on every change so that they survive a restart.
    public static class PlayerPrefs
    {
        static string filePath = "PlayerPrefs.json";
        static Dictionary<string, string> values;

        public static string path
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values = null;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(filePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            // A key saved with SetString gives its parsed number here, because every value is kept
            // as a string, while Unity keeps types apart and would give the default.
            return Values.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            File.WriteAllText(filePath, JsonSerializer.Serialize(values));
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        // The object's public fields, as Unity's serializer writes them.
        public static string ToJson(object obj)
        {
            // Public properties are written too in this stub, whereas Unity writes only
            // serializable fields.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }
    }
}
