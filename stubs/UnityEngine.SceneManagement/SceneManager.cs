// Stand-in for Unity's scene management (UnityEngine.SceneManagement): scenes are names and hold nothing
// but the objects created while they are active. A Single load removes the objects of the loaded scenes
// but those kept by DontDestroyOnLoad; an async load reaches progress 0.9 and finishes only once
// allowSceneActivation is true.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal SceneRecord record;

        public string name { get { return record?.name; } }

        public bool isLoaded { get { return record != null && record.loaded; } }

        public static bool operator ==(Scene a, Scene b) { return a.record == b.record; }

        public static bool operator !=(Scene a, Scene b) { return a.record != b.record; }

        public override bool Equals(object other) { return other is Scene s && s.record == record; }

        public override int GetHashCode() { return record == null ? 0 : record.GetHashCode(); }
    }

    class SceneRecord
    {
        internal string name;
        internal bool loaded;
    }

    public static class SceneManager
    {
        /// The first scene, where the host's boot objects stand.
        public const string BootScene = "Boot";

        static readonly List<SceneRecord> loaded = new List<SceneRecord>();
        static readonly List<KeyValuePair<AsyncOperation, string>> pending = new List<KeyValuePair<AsyncOperation, string>>();
        static readonly Dictionary<AsyncOperation, LoadSceneMode> modes = new Dictionary<AsyncOperation, LoadSceneMode>();

        internal static Scene active;
        internal static readonly Scene dontDestroyOnLoad = new Scene { record = new SceneRecord { name = "DontDestroyOnLoad", loaded = true } };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager() { Reset(); }

        internal static void Reset()
        {
            loaded.Clear();
            pending.Clear();
            modes.Clear();
            sceneLoaded = null;
            active = new Scene { record = new SceneRecord { name = BootScene, loaded = true } };
            loaded.Add(active.record);
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneRecord r in loaded) if (r.name == name) return new Scene { record = r };
            return new Scene();
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            active = scene;
            return true;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// The load takes effect at the start of the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Setting progress to 0.9 at once lets the next Process load the scene without first
            // spending a frame raising the progress to 0.9.
            Queue(sceneName, mode).progress = 0.9f;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(sceneName, LoadSceneMode.Single); }

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            // Unity writes nothing to the log when a scene load starts or finishes; this stub logs
            // both to the console.
            Debug.Log("Scene load started: " + sceneName + " (" + mode + ")");
            pending.Add(new KeyValuePair<AsyncOperation, string>(op, sceneName));
            modes[op] = mode;
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // The whole unload, including the removal of the scene's objects, happens before this
            // returns, and the operation comes back already done; Unity's UnloadSceneAsync
            // finishes over later frames.
            var op = new AsyncOperation();
            Scene scene = GetSceneByName(sceneName);
            if (scene.isLoaded)
            {
                RemoveObjects(go => go.scene == scene);
                scene.record.loaded = false;
                loaded.Remove(scene.record);
                if (active == scene && loaded.Count > 0) active = new Scene { record = loaded[0] };
            }
            op.progress = 1;
            op.isDone = true;
            return op;
        }

        static void RemoveObjects(System.Predicate<GameObject> which)
        {
            foreach (GameObject go in EngineLoop.Objects().ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && which(go)) EngineLoop.DestroyNow(go);
            }
        }

        /// Called at the start of each frame: queued loads progress, and those allowed to activate load.
        internal static void Process()
        {
            foreach (KeyValuePair<AsyncOperation, string> entry in pending.ToArray())
            {
                AsyncOperation op = entry.Key;
                if (op.progress < 0.9f)
                {
                    // A queued load reaches 0.9 in a single frame here; in Unity, the number of
                    // frames this takes depends on the loading work.
                    op.progress = 0.9f;
                    continue;
                }
                if (!op.allowSceneActivation) continue;
                pending.Remove(entry);
                LoadSceneMode mode = modes[op];
                modes.Remove(op);
                var scene = new Scene { record = new SceneRecord { name = entry.Value, loaded = true } };
                if (mode == LoadSceneMode.Single)
                {
                    RemoveObjects(go => go.scene != dontDestroyOnLoad);
                    foreach (SceneRecord r in loaded) r.loaded = false;
                    loaded.Clear();
                    active = scene;
                    Time.LevelLoaded();
                }
                loaded.Add(scene.record);
                op.progress = 1;
                op.isDone = true;
                Debug.Log("Scene loaded: " + scene.name + " (" + mode + ")");
                sceneLoaded?.Invoke(scene, mode);
            }
        }
    }
}
