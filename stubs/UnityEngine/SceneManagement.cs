// Stand-in for the Unity engine: UnityEngine.SceneManagement. Stand-in-only API:
//   SceneManager.Builder      set by the host: builds the named scene's objects, returns false for an unknown name.
//   SceneManager.BuildScenes  set by the host: the scene names in build order (names not listed are unknown).
// Loads run at the end of the frame (Engine.RunFrame): a single load destroys the loaded scenes' objects (not
// DontDestroyOnLoad ones, not assets), then calls Builder; the objects it makes belong to the new scene, and their
// Awake / OnEnable run when Builder returns (so a builder may set fields first, as a scene file would); then sceneLoaded.
// LoadSceneAsync: progress goes to 0.9 at the first frame end, the load happens at a later frame end once allowSceneActivation.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal sealed class SceneData
    {
        static int s_NextHandle;
        public readonly int handle = ++s_NextHandle;
        public string name = "";
        public bool isLoaded;
    }

    public struct Scene : IEquatable<Scene>
    {
        readonly SceneData m_Data;
        internal Scene(SceneData data) { m_Data = data; }

        public int handle => m_Data?.handle ?? 0;
        public string name => m_Data?.name;
        public bool isLoaded => m_Data != null && m_Data.isLoaded;
        public bool IsValid() => m_Data != null;

        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            if (m_Data == null) return list.ToArray();
            foreach (var go in Engine.LiveObjects())
                if (go.m_Transform.m_Parent == null && go.m_Scene == m_Data) list.Add(go);
            return list.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.m_Data == b.m_Data;
        public static bool operator !=(Scene a, Scene b) => a.m_Data != b.m_Data;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public bool Equals(Scene other) => m_Data == other.m_Data;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static Func<string, bool> Builder;
        public static string[] BuildScenes;

        internal static readonly List<SceneData> s_Scenes = new List<SceneData>();
        internal static SceneData s_Active;
        internal static SceneData s_Loading;
        internal static SceneData s_DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };

        sealed class PendingLoad
        {
            public string Name;
            public int Index;
            public LoadSceneMode Mode;
            public AsyncOperation Op;
        }
        static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static SceneData ActiveData
        {
            get
            {
                if (s_Active == null)
                {
                    s_Active = new SceneData { name = "", isLoaded = true };
                    s_Scenes.Add(s_Active);
                }
                return s_Active;
            }
        }

        public static Scene GetActiveScene() => new Scene(ActiveData);
        public static bool SetActiveScene(Scene scene)
        {
            foreach (var s in s_Scenes)
                if (scene == new Scene(s) && s.isLoaded)
                {
                    s_Active = s;
                    return true;
                }
            return false;
        }
        public static Scene GetSceneByName(string name)
        {
            foreach (var s in s_Scenes) if (s.name == name) return new Scene(s);
            return default;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, -1, mode, null);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { var op = new AsyncOperation(); Queue(sceneName, -1, mode, op); return op; }

        static void Queue(string name, int index, LoadSceneMode mode, AsyncOperation op)
        {
            s_Pending.Add(new PendingLoad { Name = name, Index = index, Mode = mode, Op = op });
        }

        // True when a scene was loaded.
        internal static bool ProcessPendingLoads()
        {
            bool loaded = false;
            foreach (var p in s_Pending.ToArray())
            {
                if (p.Op != null)
                {
                    if (p.Op.m_Progress < 0.9f) { p.Op.m_Progress = 0.9f; continue; }
                    if (!p.Op.m_AllowSceneActivation) continue;
                }
                s_Pending.Remove(p);
                Load(p.Name, p.Index, p.Mode);
                p.Op?.Complete();
                loaded = true;
            }
            return loaded;
        }

        static void Load(string name, int index, LoadSceneMode mode)
        {
            if (BuildScenes != null) index = Array.IndexOf(BuildScenes, name);
            if (Builder == null || (BuildScenes != null && index < 0))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (var s in s_Scenes.ToArray()) Unload(s);
            var scene = new SceneData { name = name };
            s_Scenes.Add(scene);
            if (mode == LoadSceneMode.Single) s_Active = scene;
            s_Loading = scene;
            bool ok;
            Engine.BeginDefer();
            try { ok = Builder(name); }
            catch (Exception e) { Debug.LogException(e); ok = false; }
            finally { s_Loading = null; }
            Engine.EndDefer();
            if (!ok)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                if (mode == LoadSceneMode.Additive) s_Scenes.Remove(scene);
                else scene.isLoaded = true;
                return;
            }
            scene.isLoaded = true;
            Raise(sceneLoaded, new Scene(scene), mode);
        }

        static void Unload(SceneData s)
        {
            foreach (var go in new Scene(s).GetRootGameObjects()) Engine.DestroyNow(go);
            s.isLoaded = false;
            s_Scenes.Remove(s);
            if (s_Active == s) s_Active = null;
        }

        // Each handler is called on its own; an exception is logged like Unity does and the others still run.
        static void Raise(Delegate handlers, params object[] args)
        {
            if (handlers == null) return;
            foreach (var h in handlers.GetInvocationList())
            {
                try { h.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }

        internal static void ResetAll()
        {
            s_Scenes.Clear();
            s_Active = null;
            s_Loading = null;
            s_Pending.Clear();
            sceneLoaded = null;
            s_DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
        }
    }
}
