// Part of the engine stand-in: UnityEngine.SceneManagement. Scenes are not written: a loaded scene starts empty;
// a single-mode load destroys every object not kept by DontDestroyOnLoad. Loads happen at the end of a frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return data == null ? null : data.name; } }
        public string path { get { return data == null ? null : data.path; } }
        public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
        public bool isLoaded { get { return data != null && data.isLoaded; } }
        public int handle { get { return data == null ? 0 : data.handle; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public bool IsValid() { return data != null; }
        public GameObject[] GetRootGameObjects()
        {
            var d = data;
            return World.LiveObjects().Where(g => g.transform.parent == null && g.sceneData == d).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object o) { return o is Scene s && s.data == data; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        sealed class Request { public string nameOrPath; public int buildIndex = -1; public LoadSceneMode mode; public AsyncOperation op; public int frames; public bool async; }

        static readonly List<SceneData> loaded = new List<SceneData> { World.ActiveScene };
        static readonly Queue<Request> requests = new Queue<Request>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return 0; } }
        public static Scene GetActiveScene() { return new Scene(World.ActiveScene); }
        public static bool SetActiveScene(Scene scene)
        {
            var d = loaded.FirstOrDefault(s => s.handle == scene.handle);
            if (d == null) return false;
            var old = World.ActiveScene;
            World.ActiveScene = d;
            if (activeSceneChanged != null && old != d) World.Guard(() => activeSceneChanged(new Scene(old), new Scene(d)));
            return true;
        }
        public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
        public static Scene GetSceneByName(string name) { return new Scene(loaded.FirstOrDefault(s => s.name == name || s.path == name)); }
        public static Scene GetSceneByPath(string path) { return GetSceneByName(path); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, -1, mode, false); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(null, sceneBuildIndex, mode, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, -1, mode, true); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Queue(null, sceneBuildIndex, mode, true); }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Unload(loaded.FirstOrDefault(s => s.name == sceneName || s.path == sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Unload(loaded.FirstOrDefault(s => s.handle == scene.handle)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return Unload(loaded.FirstOrDefault(s => s.buildIndex == sceneBuildIndex)); }

        static AsyncOperation Queue(string nameOrPath, int buildIndex, LoadSceneMode mode, bool async)
        {
            var r = new Request { nameOrPath = nameOrPath, buildIndex = buildIndex, mode = mode, op = new AsyncOperation(), async = async };
            requests.Enqueue(r);
            return r.op;
        }

        static AsyncOperation Unload(SceneData scene)
        {
            var op = new AsyncOperation();
            if (scene == null) return null;
            World.DestroyScenes(s => s == scene);
            scene.isLoaded = false;
            loaded.Remove(scene);
            if (World.ActiveScene == scene && loaded.Count > 0) World.ActiveScene = loaded[0];
            if (sceneUnloaded != null) World.Guard(() => sceneUnloaded(new Scene(scene)));
            op.Complete();
            return op;
        }

        // Called by the loop at the end of each frame: LoadScene completes at the end of the frame that asked for it;
        // LoadSceneAsync over two frames (progress stops at 0.9 while allowSceneActivation is false). One at a time.
        internal static void ProcessLoads()
        {
            if (requests.Count == 0) return;
            var r = requests.Peek();
            r.frames++;
            r.op.progress = Math.Min(0.9f, r.frames * 0.45f);
            if (r.async && (r.frames < 2 || !r.op.allowSceneActivation)) return;
            requests.Dequeue();
            Load(r);
            r.op.Complete();
        }

        static void Load(Request r)
        {
            string name = r.nameOrPath != null ? Path.GetFileNameWithoutExtension(r.nameOrPath) : "Scene" + r.buildIndex;
            var scene = new SceneData { name = name, path = r.nameOrPath ?? name, buildIndex = r.buildIndex };
            if (r.mode == LoadSceneMode.Single)
            {
                foreach (var old in loaded.ToList())
                {
                    World.DestroyScenes(s => s == old);
                    old.isLoaded = false;
                    loaded.Remove(old);
                    if (sceneUnloaded != null) World.Guard(() => sceneUnloaded(new Scene(old)));
                }
                World.DestroyScenes(s => s != World.DontDestroyScene);
            }
            loaded.Add(scene);
            if (r.mode == LoadSceneMode.Single || loaded.Count == 1)
            {
                var previous = World.ActiveScene;
                World.ActiveScene = scene;
                Time.LevelLoaded();
                if (activeSceneChanged != null) World.Guard(() => activeSceneChanged(new Scene(previous), new Scene(scene)));
            }
            World.LoadingScene = scene;
            // The scene's objects wake before sceneLoaded: a handler that one of them adds while a test builds the scene
            // in an earlier handler gets this scene's event too.
            var called = new HashSet<Delegate>();
            for (var list = sceneLoaded; list != null && list.GetInvocationList().Any(h => !called.Contains(h)); list = sceneLoaded)
                foreach (UnityAction<Scene, LoadSceneMode> handler in list.GetInvocationList())
                    if (called.Add(handler)) World.Guard(() => handler(new Scene(scene), r.mode));
            World.LoadingScene = null;
        }

        internal static void ResetScenes()
        {
            requests.Clear();
            loaded.Clear();
            World.ActiveScene = new SceneData();
            loaded.Add(World.ActiveScene);
        }
    }
}
