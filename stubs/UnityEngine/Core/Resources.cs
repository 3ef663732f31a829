// Stand-in for UnityEngine's Resources and TextAsset (engine not available here): reads EngineLoop.ResourcesRoot.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    // The path names a file without its extension. The file decides what loads: a .prefab file a GameObject (or one
    // of its root's components), a .json/.txt file a TextAsset, any other file (blank art) a new instance of the
    // requested type named after the file (an animator controller reads its file). Loads return the same asset
    // each time; a missing file gives null.
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(EngineLoop.ResourcesRoot, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Files(dir, Path.GetFileName(full)))
            {
                Object asset = Asset(file, systemTypeInstance);
                if (asset != null)
                {
                    return asset;
                }
            }
            return null;
        }

        // A folder (with its subfolders) or the files of that name.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string full = Path.Combine(EngineLoop.ResourcesRoot, path);
            List<string> files;
            if (Directory.Exists(full))
            {
                files = new List<string>(Directory.GetFiles(full, "*", SearchOption.AllDirectories));
                files.Sort(StringComparer.Ordinal);
            }
            else
            {
                files = Directory.Exists(Path.GetDirectoryName(full)) ? Files(Path.GetDirectoryName(full), Path.GetFileName(full)) : new List<string>();
            }
            List<T> found = new List<T>();
            foreach (string file in files)
            {
                if (Asset(file, typeof(T)) is T asset)
                {
                    found.Add(asset);
                }
            }
            return found.ToArray();
        }

        static List<string> Files(string dir, string name)
        {
            List<string> files = new List<string>();
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) == name)
                {
                    files.Add(file);
                }
            }
            files.Sort(StringComparer.Ordinal);
            return files;
        }

        static Object Asset(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool prefab = ext == ".prefab";
            bool text = ext == ".json" || ext == ".txt";
            if (!prefab && !text && (type.IsAbstract || type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset)
                || typeof(Component).IsAssignableFrom(type)))
            {
                return null;
            }
            string key = file + "|" + (prefab ? "" : text ? "text" : type.FullName);
            if (!cache.TryGetValue(key, out Object asset))
            {
                asset = prefab ? SceneFile.Load(file)[0] : text ? new TextAsset(File.ReadAllText(file)) : (Object)Activator.CreateInstance(type, true);
                if (!prefab)
                {
                    asset.name = Path.GetFileNameWithoutExtension(file);
                }
                (asset as RuntimeAnimatorController)?.Read(File.ReadAllLines(file));
                cache[key] = asset;
            }
            if (prefab && typeof(Component).IsAssignableFrom(type))
            {
                return ((GameObject)asset).GetComponent(type);
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        internal static void Forget()
        {
            cache.Clear();
        }
    }
}
