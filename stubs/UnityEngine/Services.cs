// Stand-in for Unity's engine (UnityEngine): PlayerPrefs, Resources, JsonUtility, Application, Screen,
// Debug, the audio device, sprites, canvases and the attributes the game's files use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Kept in memory, one value a key, the last one written.</summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        /// <summary>The host: every key with its value.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All()
        {
            return values;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>The text file at Application.dataPath/Resources/PATH, with any extension.</summary>
        public static Object Load(string path)
        {
            var full = Path.Combine(Application.dataPath, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            // Whatever file matches comes back as a TextAsset, even an image, unlike Unity, which
            // returns an asset of the file's own type. If several files match, the first one
            // listed is used.
            foreach (var file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(full) };
            return null;
        }
    }

    /// <summary>Public fields, enums as numbers.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written too, unlike Unity's JsonUtility, which takes fields only.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public static class Application
    {
        /// <summary>The project's Assets folder; the host sets it.</summary>
        public static string dataPath = "";

        public static event Action quitting;

        /// <summary>
        /// This only raises quitting and the process keeps running, unlike a built Unity player,
        /// which closes.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These fields are writable here, unlike Unity, where width and height are read-only.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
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
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>A named blank placeholder.</summary>
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>The sound device: it records what it is told to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool mute;
        public bool isPlaying;
        public List<(AudioClip clip, float volume)> oneShots = new List<(AudioClip, float)>();

        public void Play()
        {
            // isPlaying stays true until Stop, unlike Unity, where it turns false when the clip
            // ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            oneShots.Add((clip, volumeScale * volume));
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}
