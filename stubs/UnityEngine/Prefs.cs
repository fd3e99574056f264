// Stand-in for Unity's PlayerPrefs, Application, Debug and Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    // Kept in memory; read from prefs.json under Application.persistentDataPath the first time a
    // value is touched, and written back there by Save.
    public static class PlayerPrefs
    {
        private const string FileName = "prefs.json";

        private static Dictionary<string, object> values;

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        private class PrefsFile
        {
            public Dictionary<string, int> ints { get; set; }
            public Dictionary<string, float> floats { get; set; }
            public Dictionary<string, string> strings { get; set; }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = Load();
                }
                return values;
            }
        }

        private static Dictionary<string, object> Load()
        {
            var loaded = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return loaded;
            }
            try
            {
                PrefsFile file = JsonSerializer.Deserialize<PrefsFile>(File.ReadAllText(path), options);
                if (file != null)
                {
                    Merge(loaded, file.ints);
                    Merge(loaded, file.floats);
                    Merge(loaded, file.strings);
                }
            }
            catch (Exception e) when (e is JsonException || e is IOException)
            {
                Console.WriteLine("PlayerPrefs: could not read " + path + ": " + e.Message);
            }
            return loaded;
        }

        private static void Merge<T>(Dictionary<string, object> into, Dictionary<string, T> from)
        {
            if (from == null)
            {
                return;
            }
            foreach (KeyValuePair<string, T> pair in from)
            {
                into[pair.Key] = pair.Value;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void Save()
        {
            var file = new PrefsFile
            {
                ints = new Dictionary<string, int>(),
                floats = new Dictionary<string, float>(),
                strings = new Dictionary<string, string>(),
            };
            foreach (KeyValuePair<string, object> pair in Values)
            {
                if (pair.Value is int i)
                {
                    file.ints[pair.Key] = i;
                }
                else if (pair.Value is float f)
                {
                    file.floats[pair.Key] = f;
                }
                else
                {
                    file.strings[pair.Key] = (string)pair.Value;
                }
            }
            File.WriteAllText(FilePath, JsonSerializer.Serialize(file, options));
        }

        // Not Unity's: drops the in-memory values so the next read loads the file again (used
        // when persistentDataPath changes).
        public static void Reload()
        {
            values = null;
        }
    }

    public static class Application
    {
        private static string dataPath;

        // Set by the example or the tests; by default a folder under the local application data.
        // The folder is created when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath;
                if (path == null)
                {
                    string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (string.IsNullOrEmpty(root))
                    {
                        root = Path.GetTempPath();
                    }
                    path = Path.Combine(root, "UnityStandIn", "Game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
            set
            {
                dataPath = value;
            }
        }

        // Not Unity's: set by Quit; the example stops when it sees it.
        public static bool isQuitRequested;

        public static void Quit()
        {
            PlayerPrefs.Save();
            isQuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only prints the address in this stub; Unity opens it in the system browser or
            // handler.
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            // In this stub an error goes to the console exactly like Log, while Unity records it
            // as an error, with its own level and stack trace.
            Console.WriteLine(message);
        }
    }

    public static class Screen
    {
        public static int width
        {
            // In this stub the screen is always 1080 by 1920, while Unity gives the real size of
            // the window or display.
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }
}
