// Part of the stand-in for the Unity engine, which can't be had here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// What the scene's editor would keep under Resources/, such as a prefab.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            assets[path] = asset;
            (asset as GameObject)?.MakeAsset();
        }

        public static Object Load(string path) => Load<Object>(path);

        /// <summary>
        /// An asset added under the path; else a TextAsset of the file Resources/path.* beside the
        /// program; else, for a Sprite, a blank placeholder named with the path, since the art is
        /// missing; else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (assets.TryGetValue(path, out Object asset) && asset is T found) return found;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null && typeof(T).IsAssignableFrom(typeof(TextAsset)))
                return (T)(Object)new TextAsset { name = path, bytes = File.ReadAllBytes(file) };
            if (typeof(T) == typeof(Sprite)) return (T)(Object)new Sprite { name = path };
            return null;
        }
    }

    /// <summary>
    /// Blank assets: a name and, for a TextAsset, its bytes.
    /// </summary>
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }
}
