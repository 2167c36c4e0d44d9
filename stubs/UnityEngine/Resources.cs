// Part of the engine stand-in: UnityEngine.Resources and TextAsset. Text assets are read from the shipped folder
// Path.Combine(Engine.DataPath, "Resources") by path without extension (any extension); a missing one is null.
// Art (prefabs, clips, mixers, sprites...) is not shipped: asking for an art type gives a blank asset of that name,
// the same one for the same path (a test may fill it in, as a prefab's content).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }

        public string text
        {
            get
            {
                int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, bom, data.Length - bom);
            }
        }
        public override string ToString() { return text; }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset { get { return loaded; } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> blanks = new Dictionary<string, Object>();
        static string Root { get { return Path.Combine(Engine.DataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var request = new ResourceRequest { loaded = Load(path, typeof(T)) };
            AsyncOperations.CompleteNextFrame(request);
            return request;
        }

        internal static void Reset() { blanks.Clear(); }

        static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                var file = Assets.FindFile(Root, path);
                if (file != null) return Assets.ReadText(file);
                if (type == typeof(TextAsset)) return null;
                type = typeof(GameObject);
            }
            string key = path + "|" + type.FullName;
            Object blank;
            if (!blanks.TryGetValue(key, out blank) || blank == null)
            {
                string name = Path.GetFileNameWithoutExtension(path);
                if (type == typeof(GameObject)) blank = new GameObject(name, true);
                else
                {
                    blank = (Object)Activator.CreateInstance(type, true);
                    blank.name = name;
                }
                blanks[key] = blank;
            }
            return blank;
        }
    }

    // Finding shipped text assets in a folder (shared by Resources and AssetBundle).
    internal static class Assets
    {
        // The file at root/path with any extension (not .meta), matched exactly, then ignoring case.
        internal static string FindFile(string root, string path)
        {
            path = path.Replace('\\', '/').TrimStart('/');
            var full = Path.Combine(root, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var stem = Path.GetFileName(full);
            var files = Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)).ToArray();
            return files.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem || Path.GetFileName(f) == stem)
                ?? files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(f), stem, StringComparison.OrdinalIgnoreCase));
        }

        internal static TextAsset ReadText(string file)
        {
            return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
        }
    }

    // Async operations (resource and bundle requests) that complete on the next frame.
    internal static class AsyncOperations
    {
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        internal static void CompleteNextFrame(AsyncOperation op) { pending.Add(op); }
        internal static void Process()
        {
            var due = pending.ToArray();
            pending.Clear();
            foreach (var op in due) op.Complete();
        }
        internal static void Clear() { pending.Clear(); }
    }
}
