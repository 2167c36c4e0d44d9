using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DimensionDrive.Core.AssetBundles
{
    /// <summary>
    /// Loads the asset bundles shipped in StreamingAssets by name and keeps each loaded one, so
    /// its scenes and assets can be read by bundle name.
    /// </summary>
    public class AssetsBundleManager
    {
        private static AssetsBundleManager instance;

        private readonly Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();

        public static AssetsBundleManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new AssetsBundleManager();
                return instance;
            }
        }

        /// <summary>
        /// Starts the game with no bundle loaded: any bundle left from an earlier start is
        /// unloaded.
        /// </summary>
        public void OnInitialize()
        {
            foreach (AssetBundle bundle in loadedBundles.Values)
            {
                bundle.Unload(true);
            }
            loadedBundles.Clear();
        }

        public bool IsAssetBundleLoaded(string _abName)
        {
            return loadedBundles.ContainsKey(_abName);
        }

        /// <summary>
        /// Loads the bundle now if it is not loaded yet and calls _onLoaded. With _keepLoaded
        /// false the bundle is unloaded again after _onLoaded, keeping only the assets read from
        /// it there.
        /// </summary>
        public void LoadAbSyncLocally(string _abName, Action _onLoaded, bool _keepLoaded = true)
        {
            if (LoadAB(_abName, true))
            {
                OnBundleReady(_abName, _onLoaded, _keepLoaded);
            }
        }

        /// <summary>
        /// Coroutine form of LoadAbSyncLocally: the bundle is read over the next frames.
        /// </summary>
        public IEnumerator LoadABAsync(string _abName, Action _onLoaded, bool _keepLoaded)
        {
            if (!IsAssetBundleLoaded(_abName))
            {
                AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(GetBundlePath(_abName));
                yield return request;

                if (request.assetBundle == null)
                {
                    Debug.Log("AssetBundle not loaded(LoadABAsync) : " + _abName);
                    yield break;
                }
                // Another load of the same bundle may have ended during the wait.
                if (!IsAssetBundleLoaded(_abName))
                {
                    loadedBundles.Add(_abName, request.assetBundle);
                }
            }

            OnBundleReady(_abName, _onLoaded, _keepLoaded);
        }

        /// <summary>
        /// Whether the bundle is loaded; with _loadIfMissing it is first loaded now when it is
        /// not. False when the bundle file does not exist.
        /// </summary>
        public bool LoadAB(string _abName, bool _loadIfMissing)
        {
            if (!IsAssetBundleLoaded(_abName) && _loadIfMissing)
            {
                AssetBundle bundle = AssetBundle.LoadFromFile(GetBundlePath(_abName));
                if (bundle == null)
                {
                    Debug.Log("AssetBundle not loaded(LoadAB) : " + _abName);
                    return false;
                }
                loadedBundles.Add(_abName, bundle);
            }

            return IsAssetBundleLoaded(_abName);
        }

        /// <summary>
        /// The path of the scene _sceneName in a loaded bundle, as SceneManager loads it. A scene
        /// the bundle does not list is returned by name, which loads it the same way once its
        /// bundle is loaded.
        /// </summary>
        public string GetSceneFromAB(string _abName, string _sceneName)
        {
            foreach (string scenePath in loadedBundles[_abName].GetAllScenePaths())
            {
                if (Path.GetFileNameWithoutExtension(scenePath) == _sceneName)
                    return scenePath;
            }
            return _sceneName;
        }

        public T LoadAssetFromAB<T>(string _abName, string _assetName) where T : UnityEngine.Object
        {
            return loadedBundles[_abName].LoadAsset<T>(_assetName);
        }

        private void OnBundleReady(string _abName, Action _onLoaded, bool _keepLoaded)
        {
            if (_onLoaded != null)
            {
                _onLoaded();
            }

            if (!_keepLoaded)
            {
                loadedBundles[_abName].Unload(false);
                loadedBundles.Remove(_abName);
            }
        }

        private static string GetBundlePath(string _abName)
        {
            return Path.Combine(Application.streamingAssetsPath, _abName);
        }
    }
}
