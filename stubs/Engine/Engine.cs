// Stand-in for the Unity player loop, written for this project: what the Unity runtime does around the game's scripts.
// The start (example/) and the tests drive it: they register scenes, load one, then call Frame()/Run().
//
// How the input and devices part (EngineInput.cs, the other half of this partial class) hooks in:
// - Frame() calls its EndInputFrame() last (clear the one-frame values there) and Reset() calls its ResetDevices();
// - it sets UnityEngine.Input.keysDown / Input.mouseScrollDelta (internal), which hold for the next frame only;
// - FindActive<T>() below gives it (and Camera.main) the first enabled component on an active object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        const float FrameTime = 1f / 60f;
        const float FixedTime = 0.02f;

        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static readonly List<(int index, AsyncOperation op)> s_PendingLoads = new List<(int, AsyncOperation)>();
        internal static Scene s_ActiveScene = new Scene("", -1);
        internal static bool s_Building;
        internal static int s_Cloning;
        static double s_FixedTime;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Application.persistentDataPath (the start's --save folder).</summary>
        public static string PersistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");

        /// <summary>Root objects (of the scene and those kept across loads) in creation order.</summary>
        public static IEnumerable<GameObject> Roots => s_GameObjects.Where(g => !g.m_Destroyed && g.transform.m_Parent == null).ToArray();

        #region Scenes

        /// <summary>Adds a scene; its build index is the registration order. build creates its objects (no Awake meanwhile).</summary>
        public static void RegisterScene(string name, Action build)
        {
            s_Scenes.Add((name, build));
        }

        internal static int SceneIndex(string name) => s_Scenes.FindIndex(s => s.name == name);

        internal static AsyncOperation QueueLoad(int index)
        {
            var op = new AsyncOperation();
            s_PendingLoads.Add((index, op));
            return op;
        }

        /// <summary>Destroys the scene objects (not those kept), builds the next scene, wakes it, raises sceneLoaded.</summary>
        static void LoadScene(int index, AsyncOperation op)
        {
            foreach (GameObject root in Roots)
                if (!root.m_KeepOnLoad) DestroyNow(root);
            s_ActiveScene = new Scene(s_Scenes[index].name, index);
            s_Building = true;
            try { s_Scenes[index].build(); }
            finally { s_Building = false; }
            for (int i = 0; i < s_Components.Count; i++) Refresh(s_Components[i]);
            Console.Out.WriteLine("[scene] " + s_ActiveScene.name);
            op.isDone = true;
            Guard(() => SceneManager.sceneLoaded?.Invoke(s_ActiveScene, LoadSceneMode.Single));
        }

        #endregion

        #region Frames

        /// <summary>One frame of 1/60 s: scene loads, Start, FixedUpdate (50 Hz), Update, coroutines, LateUpdate, destroys.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime;
            Time.s_Time += Time.deltaTime;

            var loads = s_PendingLoads.ToArray();
            s_PendingLoads.Clear();
            foreach (var (index, op) in loads) LoadScene(index, op);

            for (int i = 0; i < s_Components.Count; i++)
            {
                Component c = s_Components[i];
                if (c.m_Live && !c.m_Started && !c.m_Destroyed)
                {
                    c.m_Started = true;
                    Send(c, Message.Start);
                }
            }

            float delta = Time.deltaTime;
            while (s_FixedTime + FixedTime <= Time.s_Time + 1e-6)
            {
                s_FixedTime += FixedTime;
                Time.deltaTime = FixedTime;
                SendAll(Message.FixedUpdate);
            }
            Time.deltaTime = delta;

            SendAll(Message.Update);
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.m_Done && c.m_LastStepFrame != Time.frameCount && c.IsReady()) c.Step();
            s_Coroutines.RemoveAll(c => c.m_Done);
            SendAll(Message.LateUpdate);

            var destroy = s_PendingDestroy.ToArray();
            s_PendingDestroy.Clear();
            foreach (Object o in destroy) DestroyNow(o);
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_GameObjects.RemoveAll(g => g.m_Destroyed);

            Input.ClearFrame();
            EndInputFrame();
        }

        /// <summary>Frames for the given seconds at 60 per second; stops early once the game asked to quit.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>For tests: destroys everything (kept objects too) and clears scenes, time, input, quit flag and sceneLoaded.</summary>
        public static void Reset()
        {
            for (int pass = 0; pass < 3 && s_GameObjects.Count > 0; pass++)
            {
                foreach (GameObject root in Roots) DestroyNow(root);
                s_GameObjects.RemoveAll(g => g.m_Destroyed);
            }
            foreach (GameObject go in s_GameObjects) go.m_Destroyed = true;
            foreach (Component c in s_Components) c.m_Destroyed = true;
            s_GameObjects.Clear();
            s_Components.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_PendingLoads.Clear();
            s_Scenes.Clear();
            s_ActiveScene = new Scene("", -1);
            s_Building = false;
            s_Cloning = 0;
            s_FixedTime = 0;
            Time.Reset();
            QuitRequested = false;
            SceneManager.sceneLoaded = null;
            Input.ClearFrame();
            ResetDevices();
        }

        /// <summary>The first enabled component of the type on an object active in the hierarchy, in creation order.</summary>
        internal static T FindActive<T>() where T : Component =>
            s_Components.OfType<T>().FirstOrDefault(c => !c.m_Destroyed && c.IsEnabled && c.gameObject.activeInHierarchy);

        static void SendAll(Message message)
        {
            foreach (Component c in s_Components.ToArray())
                if (c.m_Live && c.m_Started && !c.m_Destroyed) Send(c, message);
        }

        #endregion

        #region Life cycle

        internal enum Message { Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy }

        static readonly string[] s_MessageNames = Enum.GetNames(typeof(Message));
        static readonly Dictionary<Type, MethodInfo[]> s_Methods = new Dictionary<Type, MethodInfo[]>();

        /// <summary>Calls the message method declared lowest in the object's class chain (any access level), if any.
        /// An exception is logged to stderr and the frame goes on, as in Unity. A Start returning IEnumerator is run as a coroutine.</summary>
        internal static void Send(Object target, Message message)
        {
            Type type = target.GetType();
            if (!s_Methods.TryGetValue(type, out MethodInfo[] methods))
            {
                methods = new MethodInfo[s_MessageNames.Length];
                for (int i = 0; i < methods.Length; i++)
                    for (Type t = type; t != null && methods[i] == null; t = t.BaseType)
                        methods[i] = t.GetMethod(s_MessageNames[i],
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                            null, Type.EmptyTypes, null);
                s_Methods[type] = methods;
            }
            MethodInfo method = methods[(int)message];
            if (method == null) return;
            object result = null;
            Guard(() => result = method.Invoke(target, null));
            if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Brings a component's messages in line with its state: Awake when it first is active in the hierarchy,
        /// OnEnable/OnDisable when it becomes (not) enabled and active; coroutines stop when its object turns inactive.
        /// Nothing happens while a scene is being built or a hierarchy cloned (they refresh all at their end).</summary>
        internal static void Refresh(Component c)
        {
            if (s_Building || s_Cloning > 0 || c.m_Destroyed || c.m_Destroying) return;
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, Message.Awake);
                if (c.m_Destroyed || c.m_Destroying) return;
                active = c.gameObject.activeInHierarchy;
            }
            bool live = active && c.m_Awoken && c.IsEnabled;
            if (live && !c.m_Live)
            {
                c.m_Live = true;
                Send(c, Message.OnEnable);
            }
            else if (!live && c.m_Live)
            {
                c.m_Live = false;
                Send(c, Message.OnDisable);
            }
            if (!active && c is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        /// <summary>Refreshes the object's components, then its children's, depth first.</summary>
        internal static void Refresh(GameObject go)
        {
            if (s_Building || s_Cloning > 0 || go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray()) Refresh(c);
            foreach (Transform child in go.transform.m_Children.ToArray()) Refresh(child.gameObject);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null && !s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        /// <summary>Destroys at once: a GameObject with its components and children (OnDisable, then OnDestroy for
        /// awoken components), or a single component.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.m_Destroying) return;
            switch (obj)
            {
                case GameObject go:
                    go.m_Destroying = true;
                    foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
                    foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                    go.transform.m_Parent?.m_Children.Remove(go.transform);
                    go.transform.m_Parent = null;
                    go.m_Destroyed = true;
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.m_Components.Remove(c);
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroying) return;
            c.m_Destroying = true;
            if (c.m_Live)
            {
                c.m_Live = false;
                Send(c, Message.OnDisable);
            }
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (c.m_Awoken) Send(c, Message.OnDestroy);
            c.m_Destroyed = true;
        }

        #endregion
    }
}
