// Stand-in for Unity's asset types, AssetBundle and Resources (UnityEngine), for running the game without the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly string folder;

        internal AssetBundle(string folder)
        {
            this.folder = folder;
            name = Path.GetFileName(folder.TrimEnd('/', '\\'));
        }

        /// <summary>
        /// Opens the folder at path as a bundle once the operation completes at the next frame,
        /// unlike Unity, which reads an asset bundle archive file from disk.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest(path);

        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));

        public Object LoadAsset(string name, Type type) => AssetFiles.Load(folder, name, type);
    }

    public static class Resources
    {
        static string Folder => Path.Combine(Application.dataPath, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance) => AssetFiles.Load(Folder, path, systemTypeInstance);
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Sprite : Object { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // Reads assets from a folder: text files, prefab templates, and blank art and sound named as asked.
    internal static class AssetFiles
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static void Clear() => cache.Clear();

        public static Object Load(string folder, string name, Type type)
        {
            var key = folder + "|" + name + "|" + type.FullName;
            if (cache.TryGetValue(key, out var cached)) return cached;
            var asset = Read(folder, name, type);
            if (asset != null) cache[key] = asset;
            return asset;
        }

        static Object Read(string folder, string name, Type type)
        {
            var path = Path.Combine(folder, name);
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                if (File.Exists(path + ".prefab")) return Prefabs.Parse(Path.GetFileName(name), File.ReadAllLines(path + ".prefab"));
                return type == typeof(Object) ? Read(folder, name, typeof(TextAsset)) : null;
            }
            if (typeof(Component).IsAssignableFrom(type))
                return ((GameObject)Load(folder, name, typeof(GameObject)))?.GetComponent(type);
            if (type == typeof(TextAsset))
            {
                foreach (var file in new[] { path + ".xml", path + ".txt", path })
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = name };
                return null;
            }
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            try
            {
                // Sprites, textures, audio clips and other engine assets come back as blank
                // objects that carry only the asked name, unlike Unity, which loads their actual
                // data.
                var blank = (Object)Activator.CreateInstance(type, true);
                blank.name = name;
                return blank;
            }
            catch (MissingMethodException) { return null; }
        }
    }
}
