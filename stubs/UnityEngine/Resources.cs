// Stand-in for Unity's Resources, TextAsset and ScriptableObject (UnityEngine): assets are read from the
// Resources folder beside the program. A .json or .txt file is a TextAsset; a .json file whose "script"
// names a ScriptableObject class is that asset, its other keys filling its fields. Art and sound that no
// file holds come back as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        internal static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillDefaults(so);
            so.name = string.Empty;
            return so;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Reset() { loaded.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        internal static Object Load(string path, Type type)
        {
            Object asset = LoadFile(path);
            if (type.IsInstanceOfType(asset)) return asset;
            // In Unity a missing asset gives null whatever the type; here an art type gets a blank
            // object named after the path.
            if (asset != null || !IsArt(type)) return null;
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            string folder = Path.Combine(Folder, path);
            // Unity's LoadAll also takes a path to a single file and returns that asset; here only
            // a folder is searched, so such a path gives an empty array.
            if (!Directory.Exists(folder)) return found.ToArray();
            string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                string relative = Path.GetRelativePath(Folder, file);
                if (LoadFile(Path.ChangeExtension(relative, null)) is T asset) found.Add(asset);
            }
            return found.ToArray();
        }

        static bool IsArt(Type type)
        {
            return type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type) || type == typeof(AudioClip) || type == typeof(Material) || type == typeof(Audio.AudioMixer);
        }

        static Object LoadFile(string path)
        {
            if (loaded.TryGetValue(path, out Object cached)) return cached;
            string full = Path.Combine(Folder, path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder)) return null;
            string file = null;
            // Only .json and .txt files are read, while Unity also makes TextAssets from other
            // text files such as .xml, .csv and .bytes.
            foreach (string ext in new[] { ".json", ".txt" })
            {
                if (File.Exists(full + ext)) { file = full + ext; break; }
            }
            if (file == null) return null;
            string text = File.ReadAllText(file);
            Object asset = null;
            if (file.EndsWith(".json"))
            {
                using (JsonDocument document = JsonDocument.Parse(text))
                {
                    if (document.RootElement.ValueKind == JsonValueKind.Object && document.RootElement.TryGetProperty("script", out JsonElement script))
                    {
                        Type type = FindType(script.GetString());
                        if (type == null) throw new InvalidDataException(file + ": no ScriptableObject class " + script.GetString());
                        asset = ScriptableObject.CreateInstance(type);
                        loaded[path] = asset;
                        JsonUtility.FromJsonOverwrite(text, asset);
                    }
                }
            }
            if (asset == null) asset = new TextAsset { text = text };
            asset.name = Path.GetFileName(path);
            loaded[path] = asset;
            return asset;
        }

        static Type FindType(string name)
        {
            foreach (Type type in typeof(Resources).Assembly.GetTypes())
            {
                if (type.Name == name && typeof(ScriptableObject).IsAssignableFrom(type)) return type;
            }
            return null;
        }
    }
}
