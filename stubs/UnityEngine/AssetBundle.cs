// Part of the engine stand-in: UnityEngine.AssetBundle. A bundle is a folder (usually under
// Application.streamingAssetsPath); its text assets are read by name.
// Its scenes are the lines of the plain file "scenes.txt" in the folder (scene paths or names, one a line).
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

    public sealed class AssetBundle : Object
    {
        const string SceneListFile = "scenes.txt";
        static readonly List<AssetBundle> loadedBundles = new List<AssetBundle>();
        string folder;

        public static AssetBundle LoadFromFile(string path)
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
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest { bundle = LoadFromFile(path) };
            AsyncOperations.CompleteNextFrame(request);
            return request;
        }
        internal static void UnloadAll() { foreach (var b in loadedBundles.ToArray()) b.Unload(true); }

        public T LoadAsset<T>(string name) where T : Object
        {
            if (isDestroyed || string.IsNullOrEmpty(name)) return null;
            string file = Assets.FindFile(folder, name);
            // Only text assets are found here, unlike Unity, where a bundle loads assets of any
            // type.
            return file == null ? null : Assets.ReadText(file) as T;
        }
        public string[] GetAllScenePaths()
        {
            var list = Path.Combine(folder, SceneListFile);
            if (!File.Exists(list)) return new string[0];
            return File.ReadAllLines(list).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
        }

        /// <summary>
        /// The flag is ignored and objects already loaded stay usable, unlike Unity, where true
        /// also destroys them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            loadedBundles.Remove(this);
            isDestroyed = true;
        }
    }
}
