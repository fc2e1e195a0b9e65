// Stand-in for the Unity engine: assets (Resources, TextAsset, ScriptableObject, textures, sprites, fonts) and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        /// <summary>HOST SURFACE: an asset made from a file's bytes.</summary>
        public TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
    }

    public class Font : Object { }
    public class AudioClip : Object { }

    /// <summary>Reads &lt;dataPath&gt;/Resources/&lt;path&gt;.*: a TextAsset from any file, a ScriptableObject from a JSON file of its public fields.</summary>
    public static class Resources
    {
        /// <summary>
        /// With no type given, this stub loads a TextAsset. Unity's Resources.Load(path) instead
        /// loads whatever asset type the file holds.
        /// </summary>
        public static Object Load(string path) => Load(path, typeof(TextAsset));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// Only ScriptableObject types, and types a TextAsset can be assigned to, load in this
        /// stub. Any other type, such as Texture2D, Sprite or AudioClip, gives null, while Unity
        /// loads those from their files.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            if (file == null) return null;
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        // In this stub, fields come from a JSON object: only public fields whose
                        // names match are set, and enums are read from their names. Unity reads
                        // its own serialized asset format and also sets private fields marked
                        // SerializeField.
                        FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                        if (f == null) continue;
                        f.SetValue(so, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, p.Value.GetString())
                            : p.Value.Deserialize(f.FieldType));
                    }
                asset = so;
            }
            else if (type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(File.ReadAllBytes(file));
            else return null;
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static Object[] FindObjectsOfTypeAll(Type type) =>
            EngineHost.assets.Concat(EngineHost.gameObjects).Concat(EngineHost.gameObjects.SelectMany(g => g.components))
                .Where(o => type.IsInstanceOfType(o) && o).Distinct().ToArray();
    }

    /// <summary>Kept in &lt;persistentDataPath&gt;/PlayerPrefs.json, written by Save().</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        internal static void Forget() { values = null; }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }
}
