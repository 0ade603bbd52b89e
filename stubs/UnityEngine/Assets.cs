// Stands in for the Unity engine: assets (Resources, TextAsset, Sprite, Material, Shader,
// AudioClip, AnimationCurve). Text assets are read from files; there is no art and no sound.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>Loads &lt;AppContext.BaseDirectory&gt;/Resources/&lt;path&gt;.txt as a TextAsset, or null.</summary>
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        /// <summary>A Sprite request gets a blank placeholder sprite; otherwise as Load(path).</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            bool wantSprite = systemTypeInstance == typeof(Sprite);
            // Any type other than Sprite or a base of TextAsset gives null in this stub, whereas
            // Unity loads the matching asset.
            if (!wantSprite && !systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string key = (wantSprite ? "sprite:" : "text:") + path;
            lock (cache)
            {
                if (cache.TryGetValue(key, out Object found)) return found;
                Object asset;
                if (wantSprite)
                {
                    // A sprite is made for any path, even one with no asset behind it, unlike
                    // Unity, which gives null for a missing asset.
                    asset = new Sprite { name = Path.GetFileName(path) };
                }
                else
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                    // Only a .txt file is looked for, whereas Unity also loads files such as .json
                    // or .bytes as a TextAsset.
                    if (!File.Exists(file)) return null;
                    asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                cache[key] = asset;
                return asset;
            }
        }

        internal static void ClearCache() { lock (cache) cache.Clear(); }
    }

    public class TextAsset : Object
    {
        readonly string content;
        internal TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    /// <summary>A blank placeholder, 100 x 100 (the size Image.SetNativeSize uses).</summary>
    public sealed class Sprite : Object
    {
        internal Vector2 size = new Vector2(100f, 100f);
        internal Sprite() { }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        Shader() { }

        public static Shader Find(string name)
        {
            lock (shaders)
            {
                if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
                return s;
            }
        }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        internal Shader shader;
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
    }

    public class AnimationCurve { }
}
