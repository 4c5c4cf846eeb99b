// Stands in for the Unity engine's player loop: the host's side of the Unity player. Holds the live
// objects, runs the frame loop on simulated time, delivers the input line, destroys objects and loads
// scenes (the scene's objects are built by the loader the host registers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static Action<string> SceneLoader;       // registered by the host: builds the named scene's objects
        public static float FrameTime = 1f / 30f;       // simulated seconds per frame
        // stand-in only: registered by the host, builds the prefab that Resources.Load(path) asks for
        // (a GameObject asset: not in the scene, never awake; Instantiate makes live copies of it)
        public static Func<string, GameObject> PrefabLoader;

        static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly Queue<string> s_inputs = new Queue<string>();
        static readonly List<Object> s_destroys = new List<Object>();
        static readonly List<SceneLoad> s_sceneLoads = new List<SceneLoad>();
        static readonly List<string> s_loadedScenes = new List<string>();

        internal static bool s_inFrame, s_pastEndOfFrame, s_buildingAsset;

        class SceneLoad
        {
            public string name;
            public SceneManagement.LoadSceneMode mode;
            public AsyncOperation op;
        }

        internal static string CurrentInput { get; private set; }

        public static string ActiveSceneName { get; private set; }

        // stand-in only: Application.Quit went through (no OnApplicationQuit cancelled it)
        public static bool QuitRequested { get; internal set; }

        internal static List<string> LoadedScenes { get { return s_loadedScenes; } }

        public static IEnumerable<GameObject> RootObjects
        {
            get { return s_gameObjects.Where(g => !g.m_destroyed && !g.m_isAsset && g.transform.parent == null).ToArray(); }
        }

        internal static List<GameObject> AllGameObjects { get { return s_gameObjects.ToList(); } }

        public static void SendInput(string line) { s_inputs.Enqueue(line); }

        // ---- the frame loop ----

        public static void Frame()
        {
            s_inFrame = true;
            s_pastEndOfFrame = false;
            // Every frame advances simulated time by the same FrameTime, whereas Unity's deltaTime
            // follows the real length of each frame.
            Time.Advance(FrameTime);
            CurrentInput = s_inputs.Count > 0 ? s_inputs.Dequeue() : null;
            try
            {
                // Unity's player loop also has FixedUpdate, physics, OnGUI and rendering, but this
                // loop has none of them. A frame here runs Start, Update, ready coroutines,
                // LateUpdate, end-of-frame coroutines, and then queued destroys and scene loads.
                MonoBehaviour[] all = s_behaviours.ToArray();
                foreach (MonoBehaviour b in all)
                {
                    if (b.m_destroyed || b.m_started || !b.m_awoken || !b.isActiveAndEnabled) continue;
                    b.m_started = true;
                    IEnumerator routine = Messages.Send(b, Messages.Start) as IEnumerator;
                    if (routine != null && !b.m_destroyed && b.gameObject.activeInHierarchy) Coroutines.Start(b, routine, "Start");
                }
                foreach (MonoBehaviour b in all)
                    if (!b.m_destroyed && b.m_started && b.isActiveAndEnabled) Messages.Send(b, Messages.Update);
                Coroutines.RunReady();
                foreach (MonoBehaviour b in s_behaviours.ToArray())
                    if (!b.m_destroyed && b.m_started && b.isActiveAndEnabled) Messages.Send(b, Messages.LateUpdate);
                Coroutines.RunEndOfFrame();
                s_pastEndOfFrame = true;
                // Queued destroys take effect only after the end-of-frame coroutines have run, so
                // those coroutines still see the objects. In Unity, Destroy completes before
                // rendering, and WaitForEndOfFrame resumes after rendering, so there the objects
                // are already gone.
                RunDestroys();
                RunSceneLoads();
            }
            finally
            {
                CurrentInput = null;
                s_inFrame = false;
            }
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void RunSeconds(float seconds)
        {
            double end = Time.s_time + seconds - 1e-6;
            while (Time.s_time < end) Frame();
        }

        public static void Reset()
        {
            foreach (GameObject root in RootObjects) DestroyNow(root);
            foreach (GameObject go in s_gameObjects.ToArray()) DestroyNow(go);
            s_gameObjects.Clear();
            s_behaviours.Clear();
            Coroutines.Clear();
            s_inputs.Clear();
            s_destroys.Clear();
            s_sceneLoads.Clear();
            s_loadedScenes.Clear();
            CurrentInput = null;
            ActiveSceneName = null;
            QuitRequested = false;
            Resources.Clear();
            Time.Reset();
        }

        // ---- registry ----

        internal static void Register(GameObject go) { s_gameObjects.Add(go); }

        internal static void Register(MonoBehaviour b) { s_behaviours.Add(b); }

        // ---- activation ----

        // Awake (first time) and OnEnable for every enabled behaviour of an object that became active
        internal static void Activate(GameObject go)
        {
            if (go.m_destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.m_destroyed && go.activeInHierarchy) ActivateBehaviour(b);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (!go.activeInHierarchy) return;   // an Awake / OnEnable turned it off again
                if (!child.m_destroyed && child.gameObject.m_activeSelf) Activate(child.gameObject);
            }
        }

        internal static void ActivateBehaviour(Behaviour b)
        {
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                Messages.Send(b, Messages.Awake);
            }
            if (b.m_destroyed || !b.m_enabled || b.m_enableSent || !b.gameObject.activeInHierarchy) return;
            b.m_enableSent = true;
            Messages.Send(b, Messages.OnEnable);
        }

        // OnDisable for every enabled behaviour of an object about to become inactive; its coroutines stop
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.m_destroyed) continue;
                DisableBehaviour(b);
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null) Coroutines.Stop(mb, co => true);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
                if (!child.m_destroyed && child.gameObject.m_activeSelf) Deactivate(child.gameObject);
        }

        internal static void DisableBehaviour(Behaviour b)
        {
            if (!b.m_enableSent) return;
            b.m_enableSent = false;
            Messages.Send(b, Messages.OnDisable);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj) { s_destroys.Add(obj); }

        static void RunDestroys()
        {
            Object[] due = s_destroys.ToArray();
            s_destroys.Clear();
            foreach (Object o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                SendDestroy(go);
                go.transform.Detach();
                MarkDestroyed(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                    return;
                }
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    DisableBehaviour(b);
                    if (b.m_awoken) Messages.Send(b, Messages.OnDestroy);
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Coroutines.Stop(mb, co => true);
                    s_behaviours.Remove(mb);
                }
                if (c.gameObject != null) c.gameObject.m_components.Remove(c);
                c.m_destroyed = true;
                return;
            }
            obj.m_destroyed = true;
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.m_destroyed && b.m_awoken) Messages.Send(b, Messages.OnDestroy);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
                if (!child.m_destroyed) SendDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.m_children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.m_components)
            {
                c.m_destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Coroutines.Stop(mb, co => true);
                    s_behaviours.Remove(mb);
                }
            }
            go.m_destroyed = true;
            s_gameObjects.Remove(go);
        }

        // ---- prefabs ----

        internal static GameObject LoadPrefab(string path)
        {
            if (PrefabLoader == null) return null;
            bool before = s_buildingAsset;
            s_buildingAsset = true;
            GameObject prefab;
            try
            {
                prefab = PrefabLoader(path);
            }
            finally
            {
                s_buildingAsset = before;
            }
            return prefab;
        }

        // ---- scenes ----

        internal static AsyncOperation QueueSceneLoad(string name, SceneManagement.LoadSceneMode mode, bool async)
        {
            var load = new SceneLoad { name = name, mode = mode, op = async ? new AsyncOperation() : null };
            s_sceneLoads.Add(load);
            return load.op;
        }

        static void RunSceneLoads()
        {
            while (s_sceneLoads.Count > 0)
            {
                SceneLoad load = s_sceneLoads[0];
                if (load.op != null && !load.op.allowSceneActivation)
                {
                    load.op.m_progress = 0.9f;   // loaded, waiting for activation
                    return;
                }
                s_sceneLoads.RemoveAt(0);
                // A queued load, async or not, runs in full at the end of the frame it was queued
                // in. Its progress jumps straight from 0 to 1, or to 0.9 while activation is held.
                // Unity's LoadSceneAsync instead loads in the background over several frames.
                LoadSceneNow(load.name, load.mode);
                if (load.op != null) load.op.Complete();
            }
        }

        static void LoadSceneNow(string name, SceneManagement.LoadSceneMode mode)
        {
            if (mode == SceneManagement.LoadSceneMode.Single)
            {
                foreach (GameObject root in RootObjects)
                    if (!root.m_dontDestroyOnLoad) DestroyNow(root);
                s_loadedScenes.Clear();
                ActiveSceneName = name;
            }
            s_loadedScenes.Add(name);
            if (SceneLoader != null) SceneLoader(name);
        }
    }
}
