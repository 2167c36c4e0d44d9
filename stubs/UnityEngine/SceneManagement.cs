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

        public string name { get { return data.name; } }
    }

    public static class SceneManager
    {
        sealed class Request { public string nameOrPath; public LoadSceneMode mode; public AsyncOperation op; public int frames; public bool async; }

        static readonly Queue<Request> requests = new Queue<Request>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(World.ActiveScene); }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Queue(sceneName, mode, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return Queue(sceneName, mode, true); }

        static AsyncOperation Queue(string nameOrPath, LoadSceneMode mode, bool async)
        {
            var r = new Request { nameOrPath = nameOrPath, mode = mode, op = new AsyncOperation(), async = async };
            requests.Enqueue(r);
            return r.op;
        }

        // Called by the loop at the end of each frame: LoadScene completes at the end of the frame that asked for it;
        // LoadSceneAsync over two frames. One at a time.
        internal static void ProcessLoads()
        {
            if (requests.Count == 0) return;
            var r = requests.Peek();
            r.frames++;
            if (r.async && r.frames < 2) return;
            requests.Dequeue();
            Load(r);
            r.op.Complete();
        }

        static void Load(Request r)
        {
            var scene = new SceneData { name = Path.GetFileNameWithoutExtension(r.nameOrPath) };
            if (r.mode == LoadSceneMode.Single)
            {
                World.DestroyScenes(s => s != World.DontDestroyScene);
                World.ActiveScene = scene;
                Time.LevelLoaded();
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
            World.ActiveScene = new SceneData();
        }
    }
}
