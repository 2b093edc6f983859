// Stand-in for the Unity engine: the player loop. Stand-in-only API (no Unity counterpart):
//   Engine.RunFrame() / RunFrames(n)  advance the game by frames of a fixed 1/60 s of unscaled time (no wall clock).
//   Engine.Reset()                    destroy every object (DontDestroyOnLoad and assets too), clear scenes and the
//                                     SceneManager events, time, input, invokes, coroutines and the in-memory PlayerPrefs
//                                     (the next read reloads the file). Builder and BuildScenes stay.
//   Engine.CreateAsset(name)          a prefab root: it and everything parented under it get no lifecycle calls, are
//                                     not found by Find/FindObjectOfType and survive scene loads; Instantiate of it gives
//                                     a live object. Parent children under it before adding their components.
// A frame: fixed steps (FixedUpdate, the bodies moved by Physics2D, WaitForFixedUpdate) as the fixed-time accumulator
// requires, Start of components not started yet (and of those their Start makes), Update, coroutines (null,
// WaitForSeconds, ...), Invoke timers, LateUpdate, OnBecameVisible / OnBecameInvisible of the renderers whose isVisible
// changed, OnPostRender of the scripts on enabled cameras, WaitForEndOfFrame coroutines, pending Destroys, pending scene
// loads and the Start of the loaded scene's components.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
        internal static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroys = new List<KeyValuePair<Object, double>>();
        static HashSet<Renderer> s_Visible = new HashSet<Renderer>();

        sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public double Time;
            public float Repeat;
            public bool Cancelled;
        }

        internal static SceneData CurrentScene => SceneManager.s_Loading ?? SceneManager.ActiveData;

        public static GameObject CreateAsset(string name) => new GameObject(name, true);

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }

        public static void RunFrame()
        {
            Time.BeginFrame();
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-9)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    foreach (var mb in s_Scripts.ToArray())
                        if (mb.m_OnEnabled && mb.m_Started && !mb.m_Destroyed) CallMessage(mb, Lifecycle.Info(mb.GetType()).FixedUpdate);
                    Physics2D.Simulate(Time.fixedDeltaTime);
                    ResumeWaiting(typeof(WaitForFixedUpdate));
                }
                finally { Time.s_InFixedStep = false; }
            }

            // Start runs only after the fixed steps, so a script started in this pass gets no
            // FixedUpdate until the next frame's fixed steps. In Unity, Start comes before the
            // frame's first FixedUpdate.
            StartScripts();

            var scripts = s_Scripts.ToArray();
            foreach (var mb in scripts)
                if (mb.m_OnEnabled && mb.m_Started && !mb.m_Destroyed) CallMessage(mb, Lifecycle.Info(mb.GetType()).Update);

            ResumeWaiting(null);
            RunInvokes();

            foreach (var mb in scripts)
                if (mb.m_OnEnabled && mb.m_Started && !mb.m_Destroyed) CallMessage(mb, Lifecycle.Info(mb.GetType()).LateUpdate);

            // Rendering (nothing is drawn): a renderer that came into the view of an enabled camera tells its object
            // OnBecameVisible, one that left it OnBecameInvisible (only the renderers of scripts that hear either are
            // looked at); each enabled camera's enabled scripts get OnPostRender.
            var cameras = Camera.AllEnabled();
            var views = cameras.ConvertAll(GeometryUtility.CalculateFrustumPlanes);
            var visible = new HashSet<Renderer>();
            foreach (var script in s_Scripts.ToArray())
            {
                if (!script.m_Awoken || script.m_Destroyed) continue;
                var type = script.GetType();
                if (Lifecycle.Find(type, "OnBecameVisible") == null && Lifecycle.Find(type, "OnBecameInvisible") == null) continue;
                var r = script.GetComponent<Renderer>();
                if (r != null && r.IsSeenBy(views)) visible.Add(r);
            }
            foreach (var r in visible)
                if (!s_Visible.Contains(r)) r.SendMessage("OnBecameVisible", null, SendMessageOptions.DontRequireReceiver);
            foreach (var r in s_Visible)
                if (!visible.Contains(r) && !r.m_Destroyed) r.SendMessage("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
            s_Visible = visible;
            foreach (var cam in cameras)
                foreach (var c in cam.gameObject.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_OnEnabled && mb.m_Started && !mb.m_Destroyed) CallMessage(mb, Lifecycle.Find(mb.GetType(), "OnPostRender"));

            ResumeWaiting(typeof(WaitForEndOfFrame));
            // Pending Destroys are carried out only after the rendering callbacks and the
            // WaitForEndOfFrame coroutines. Unity carries them out after the Update loop but
            // before rendering, so here an object destroyed during Update still takes part in this
            // frame's visibility checks and OnPostRender.
            RunPendingDestroys();
            if (SceneManager.ProcessPendingLoads()) StartScripts();
        }

        // Scripts made by another's Start are started in the same pass, before any Update (as in Unity).
        static void StartScripts()
        {
            for (bool started = true; started;)
            {
                started = false;
                foreach (var mb in s_Scripts.ToArray())
                {
                    if (!mb.m_OnEnabled || mb.m_Started || mb.m_Destroyed) continue;
                    mb.m_Started = true;
                    started = true;
                    var start = Lifecycle.Info(mb.GetType()).Start;
                    if (start == null) continue;
                    var ret = Lifecycle.Invoke(mb, start, Array.Empty<object>());
                    if (ret is IEnumerator routine && !mb.m_Destroyed) StartCoroutine(mb, routine, null);
                }
            }
        }

        static void CallMessage(MonoBehaviour mb, System.Reflection.MethodInfo m)
        {
            if (m != null) Lifecycle.Invoke(mb, m, Array.Empty<object>());
        }

        internal static void SendToScripts(string message, object arg)
        {
            foreach (var mb in s_Scripts.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy || mb.m_GameObject.IsAsset) continue;
                var m = Lifecycle.FindMessage(mb.GetType(), message, arg);
                if (m != null) Lifecycle.Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : Array.Empty<object>());
            }
        }

        public static void Reset()
        {
            for (int pass = 0; pass < 4 && s_Objects.Count + s_ScriptableObjects.Count > 0; pass++)
            {
                foreach (var go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
                foreach (var so in s_ScriptableObjects.ToArray()) DestroyNow(so);
                s_Objects.RemoveAll(g => g.m_Destroyed);
            }
            s_Objects.Clear();
            s_Scripts.Clear();
            s_ScriptableObjects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroys.Clear();
            s_Deferred.Clear();
            s_DeferDepth = 0;
            Time.ResetAll();
            Input.ResetAll();
            SceneManager.ResetAll();
            PlayerPrefs.ClearCache();
        }

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
            go.m_Scene = CurrentScene;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.IsAsset) yield return go;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(Object))
                foreach (var so in s_ScriptableObjects.ToArray())
                    if (!so.m_Destroyed && type.IsInstanceOfType(so)) yield return so;
            foreach (var go in LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static int RootIndex(Transform t)
        {
            int i = 0;
            var scene = t.m_GameObject.m_Scene;
            foreach (var go in s_Objects)
            {
                if (go.m_Destroyed || go.m_Transform.m_Parent != null || go.m_Scene != scene) continue;
                if (go.m_Transform == t) return i;
                i++;
            }
            return 0;
        }

        // ---- lifecycle ----

        internal static void SyncTree(GameObject root)
        {
            var all = new List<GameObject>();
            root.CollectTree(all);
            foreach (var go in all)
                foreach (var c in go.m_Components.ToArray())
                    SyncComponent(c);
        }

        // Brings a script's Awake / OnEnable / OnDisable state in line with its object's active state.
        internal static void SyncComponent(Component c) => SyncComponent(c, true);
        internal static void SyncComponent(Component c, bool allowDefer)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.m_Registered) { mb.m_Registered = true; s_Scripts.Add(mb); }
            if (allowDefer && s_DeferDepth > 0)
            {
                if (!mb.m_Deferred) { mb.m_Deferred = true; s_Deferred.Add(mb); }
                return;
            }
            var go = c.m_GameObject;
            bool live = !mb.m_Destroyed && !mb.m_Destroying && go.activeInHierarchy && !go.IsAsset;
            if (!live)
            {
                if (mb.m_OnEnabled)
                {
                    mb.m_OnEnabled = false;
                    Lifecycle.Call(mb, "OnDisable");
                }
                if (mb.m_Destroyed || mb.m_Destroying || !go.activeInHierarchy) StopAllCoroutines(mb);
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Lifecycle.Call(mb, "Awake");
                live = !mb.m_Destroyed && !mb.m_Destroying && go.activeInHierarchy && !go.IsAsset;
                if (!live) { SyncComponent(mb, allowDefer); return; }
            }
            if (mb.m_Enabled && !mb.m_OnEnabled)
            {
                mb.m_OnEnabled = true;
                Lifecycle.Call(mb, "OnEnable");
            }
            else if (!mb.m_Enabled && mb.m_OnEnabled)
            {
                mb.m_OnEnabled = false;
                Lifecycle.Call(mb, "OnDisable");
            }
        }

        // While a scene is being built, Awake / OnEnable wait until the builder is done, as in Unity where every
        // object of a loaded scene exists (with its fields set) before the first Awake.
        static int s_DeferDepth;
        static readonly List<MonoBehaviour> s_Deferred = new List<MonoBehaviour>();
        internal static void BeginDefer() { s_DeferDepth++; }
        internal static void EndDefer()
        {
            if (--s_DeferDepth > 0) return;
            for (int i = 0; i < s_Deferred.Count; i++)
            {
                var mb = s_Deferred[i];
                mb.m_Deferred = false;
                if (!mb.m_Destroyed && mb.m_GameObject != null) SyncComponent(mb);
            }
            s_Deferred.Clear();
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            foreach (var kv in s_PendingDestroys) if (ReferenceEquals(kv.Key, obj) && t <= 0f) return;
            s_PendingDestroys.Add(new KeyValuePair<Object, double>(obj, t <= 0f ? double.NegativeInfinity : Time.s_Time + t));
        }

        static void RunPendingDestroys()
        {
            if (s_PendingDestroys.Count == 0) return;
            var due = new List<Object>();
            for (int i = 0; i < s_PendingDestroys.Count; i++)
            {
                if (s_PendingDestroys[i].Value > Time.s_Time + 1e-9) continue;
                due.Add(s_PendingDestroys[i].Key);
                s_PendingDestroys.RemoveAt(i--);
            }
            foreach (var o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed || obj.m_Destroying) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                go.CollectTree(all);
                foreach (var g in all) { g.m_Destroying = true; foreach (var c in g.m_Components) c.m_Destroying = true; }
                foreach (var g in all) foreach (var c in g.m_Components.ToArray()) SyncComponent(c, false);
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken) Lifecycle.Call(mb, "OnDestroy");
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                foreach (var g in all)
                {
                    foreach (var c in g.m_Components) Forget(c);
                    g.m_Destroyed = true;
                }
                s_Objects.RemoveAll(g => g.m_Destroyed);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed. Destroy the GameObject instead."); return; }
                comp.m_Destroying = true;
                SyncComponent(comp, false);
                if (comp is MonoBehaviour mb && mb.m_Awoken) Lifecycle.Call(mb, "OnDestroy");
                comp.m_GameObject?.m_Components.Remove(comp);
                Forget(comp);
            }
            else
            {
                obj.m_Destroying = true;
                if (obj is ScriptableObject so)
                {
                    Lifecycle.Call(so, "OnDisable");
                    Lifecycle.Call(so, "OnDestroy");
                    s_ScriptableObjects.Remove(so);
                }
                obj.m_Destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
                s_Scripts.Remove(mb);
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go == null) return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (!go.m_IsAssetRoot) go.m_Scene = SceneManager.s_DontDestroyScene;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.m_Destroyed || owner.m_Destroying || !owner.m_GameObject.activeInHierarchy || owner.m_GameObject.IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        // A coroutine waiting on this one (yield return StartCoroutine(...)) goes on at once.
                        foreach (var w in s_Coroutines.ToArray())
                            if (!w.m_Done && w.m_Wait == co) Step(w);
                        return;
                    }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                if (y is Coroutine other && (other.m_Done || other == co)) continue;
                co.m_Wait = y;
                co.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds ws) co.m_ResumeTime = Time.s_Time + ws.m_Seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Wait = null;
            s_Coroutines.Remove(co);
        }

        // kind: null for the coroutines resumed after Update, or typeof(WaitForFixedUpdate) / typeof(WaitForEndOfFrame).
        static void ResumeWaiting(Type kind)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                var w = co.m_Wait;
                bool ready;
                if (kind != null) ready = w != null && w.GetType() == kind;
                else if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) ready = false;
                else if (co.m_WaitFrame >= Time.frameCount) ready = false;
                else if (w is WaitForSeconds) ready = Time.s_Time + 1e-9 >= co.m_ResumeTime;
                else if (w is Coroutine other) ready = other.m_Done;
                else if (w is AsyncOperation op) ready = op.isDone;
                else ready = true;
                if (ready) Step(co);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_Owner == owner) Finish(routine);
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.m_Owner == owner && (co.m_Routine == routine || co.m_Stack.Contains(routine))) Finish(co);
        }
        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.m_Owner == owner && co.m_MethodName == methodName) Finish(co);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            for (int i = s_Coroutines.Count - 1; i >= 0; i--)
                if (ReferenceEquals(s_Coroutines[i].m_Owner, owner)) { s_Coroutines[i].m_Done = true; s_Coroutines.RemoveAt(i); }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Target = target, Method = method, Time = Time.s_Time + Math.Max(0f, time), Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            for (int i = s_Invokes.Count - 1; i >= 0; i--)
            {
                var e = s_Invokes[i];
                if (ReferenceEquals(e.Target, target) && (method == null || e.Method == method)) { e.Cancelled = true; s_Invokes.RemoveAt(i); }
            }
        }
        static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (e.Cancelled || e.Time > Time.s_Time + 1e-9) continue;
                if (e.Target.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.Repeat > 0f) e.Time += e.Repeat;
                else { s_Invokes.Remove(e); e.Cancelled = true; }
                var m = Lifecycle.Find(e.Target.GetType(), e.Method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                    e.Cancelled = true;
                    s_Invokes.Remove(e);
                    continue;
                }
                Lifecycle.Invoke(e.Target, m, Array.Empty<object>());
            }
        }
    }
}
