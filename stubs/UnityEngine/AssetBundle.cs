// Part of the engine stand-in: UnityEngine.AssetBundle. A bundle is a folder (usually under
// Application.streamingAssetsPath); its text assets are read by name; art gives blank assets as in Resources.
// Its scenes are the lines of the plain file "scenes.txt" in the folder (scene paths or names, one a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle bundle;
        public AssetBundle assetBundle { get { return bundle; } }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        internal Object loaded;
        public Object asset { get { return loaded; } }
        public Object[] allAssets { get { return loaded == null ? new Object[0] : new[] { loaded }; } }
    }

    public sealed class AssetBundle : Object
    {
        public const string SceneListFile = "scenes.txt";
        static readonly List<AssetBundle> loadedBundles = new List<AssetBundle>();
        readonly Dictionary<string, Object> blanks = new Dictionary<string, Object>();
        string folder;

        public static AssetBundle LoadFromFile(string path) { return LoadFromFile(path, 0u, 0ul); }
        public static AssetBundle LoadFromFile(string path, uint crc) { return LoadFromFile(path, crc, 0ul); }
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var full = Path.GetFullPath(path);
            if (loadedBundles.Any(b => b.folder == full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle { folder = full, name = Path.GetFileName(full.TrimEnd('/', '\\')) };
            loadedBundles.Add(bundle);
            return bundle;
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return LoadFromFileAsync(path, 0u, 0ul); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) { return LoadFromFileAsync(path, crc, 0ul); }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc, ulong offset)
        {
            var request = new AssetBundleCreateRequest { bundle = LoadFromFile(path, crc, offset) };
            AsyncOperations.CompleteNextFrame(request);
            return request;
        }
        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() { return loadedBundles.ToArray(); }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in loadedBundles.ToArray()) b.Unload(unloadAllObjects); }

        public bool isStreamedSceneAssetBundle { get { return GetAllScenePaths().Length > 0; } }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            if (isDestroyed || string.IsNullOrEmpty(name)) return null;
            string file = FindByName(name);
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset))) return Assets.ReadText(file);
            return Assets.Load(folder, Path.GetFileName(name), type, blanks, "");
        }
        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var request = new AssetBundleRequest { loaded = LoadAsset(name, type) };
            AsyncOperations.CompleteNextFrame(request);
            return request;
        }
        public bool Contains(string name) { return FindByName(name) != null; }

        public string[] GetAllAssetNames()
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta") && Path.GetFileName(f) != SceneListFile)
                .Select(f => Path.GetRelativePath(folder, f).Replace('\\', '/').ToLowerInvariant()).ToArray();
        }
        public string[] GetAllScenePaths()
        {
            var list = Path.Combine(folder, SceneListFile);
            if (!File.Exists(list)) return new string[0];
            return File.ReadAllLines(list).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loadedBundles.Remove(this);
            if (unloadAllLoadedObjects) foreach (var b in blanks.Values) if (b is GameObject go) World.DestroyNow(go); else b.isDestroyed = true;
            blanks.Clear();
            isDestroyed = true;
        }

        // An asset named by file name, by a path inside the bundle, or by a full project path ("Assets/.../x.json").
        string FindByName(string name)
        {
            var n = name.Replace('\\', '/');
            var direct = Assets.FindFile(folder, n);
            if (direct != null) return direct;
            var stem = Path.GetFileNameWithoutExtension(n);
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta") && Path.GetFileName(f) != SceneListFile)
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(f), Path.GetFileName(n), StringComparison.OrdinalIgnoreCase));
        }
    }
}
