// Plain stand-in for the Unity engine (the host): the player loop. It keeps the scene's objects,
// calls the scripts' life cycle methods by name as Unity does (on the most derived class that
// declares them, private ones too), runs coroutines, Invoke, delayed Destroy and scene loads.
// The host program (or a test) drives it through the public class Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>What the host program does for the scripts: scenes, prefabs, frames and input.</summary>
    public static class Host
    {
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<Object>> Prefabs = new Dictionary<string, Func<Object>>();
        internal static readonly Dictionary<string, Object> LoadedPrefabs = new Dictionary<string, Object>();

        /// <summary>Every exception a script threw; Unity logs them and goes on, and so does the loop.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        public static Action<string> LogHandler = s => Console.WriteLine(s);

        public static void RegisterScene(string name, Action build) { Scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<Object> build) { Prefabs[path] = build; LoadedPrefabs.Remove(path); }

        /// <summary>Builds objects as a prefab asset: outside the scene, with no life cycle.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            Engine.BuildingAsset++;
            try { return build(); }
            finally { Engine.BuildingAsset--; }
        }

        /// <summary>Builds scene objects whose life cycle starts once all of them are set up, as at a scene load.</summary>
        public static void BuildScene(Action build)
        {
            Engine.Loading++;
            try { build(); }
            finally
            {
                if (--Engine.Loading == 0) Engine.SyncAll();
            }
        }

        /// <summary>Loads a scene now: what is not kept with DontDestroyOnLoad goes, the scene is built.</summary>
        public static void LoadScene(string name) { Engine.LoadScene(name); }

        public static void RunFrames(int count, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < count; i++) Engine.Frame(deltaTime);
        }
        public static void RunSeconds(float seconds, float deltaTime = 1f / 30f)
        {
            RunFrames(Mathf.CeilToInt(seconds / deltaTime), deltaTime);
        }

        public static void SetMouse(Vector2 position) { Input.s_MousePosition = position; }
        public static void SetMouseButton(int button, bool down) { Input.s_NextButtons[button] = down; }
        public static void SetKey(KeyCode key, bool down) { if (down) Input.s_NextKeys.Add(key); else Input.s_NextKeys.Remove(key); }

        /// <summary>Puts the mouse on the object and presses and releases the left button over two frames.</summary>
        public static void Click(GameObject target, int button = 0)
        {
            SetMouse(ScreenPosition(target));
            SetMouseButton(button, true);
            Engine.Frame(1f / 30f);
            SetMouseButton(button, false);
            Engine.Frame(1f / 30f);
        }

        /// <summary>Where an object lies on the screen: the centre of its UI rectangle, or of its collider.</summary>
        public static Vector2 ScreenPosition(GameObject target)
        {
            if (target.transform is RectTransform rt) return rt.ScreenRect.center;
            Collider2D col = target.GetComponent<Collider2D>();
            Vector3 world = col ? (Vector3)col.WorldBounds.center : target.transform.position;
            return Camera.main ? (Vector2)Camera.main.WorldToScreenPoint(world) : (Vector2)world;
        }

        /// <summary>The program's window gains or loses focus: OnApplicationFocus goes to every script.</summary>
        public static void Focus(bool focused)
        {
            foreach (MonoBehaviour mb in Engine.Behaviours.ToList()) if (mb.m_Awoken && !mb.m_Destroyed) Engine.Call(mb, "OnApplicationFocus", focused);
        }

        /// <summary>Removes every object and all state between two runs (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.Objects.ToList()) Engine.Remove(go);
            Engine.Objects.Clear(); Engine.Behaviours.Clear(); Engine.Coroutines.Clear(); Engine.Invokes.Clear();
            Engine.Destroys.Clear(); Engine.PendingScene = null;
            Scenes.Clear(); Prefabs.Clear(); LoadedPrefabs.Clear(); Errors.Clear(); OpenedUrls.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Application.s_LoadedLevelName = "";
            EventSystem.current = null;
            Cursor.Reset();
            DG.Tweening.DOTween.Clear();
        }
    }

    internal static class Engine
    {
        internal static int BuildingAsset, Loading;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> Invokes = new List<InvokeCall>();
        internal static readonly List<KeyValuePair<Object, float>> Destroys = new List<KeyValuePair<Object, float>>();
        internal static string PendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal class InvokeCall { public MonoBehaviour Target; public string Method; public float At, Repeat; }

        internal static void Register(GameObject go) { if (!go.m_IsAsset) Objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return Objects.Where(go => !go.m_Destroyed).ToList(); }
        internal static int RootIndex(GameObject go) { return Objects.Where(o => o.transform.parent == null).ToList().IndexOf(go); }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.m_IsAsset) Behaviours.Add(mb);
            if (!c.gameObject.m_IsAsset) Sync(c.gameObject, false);
        }

        /// <summary>Brings each behaviour of the object (and its children) to its state: Awake once
        /// the object is active, OnEnable/OnDisable as active-and-enabled changes.</summary>
        internal static void Sync(GameObject go, bool children = true)
        {
            if (go.m_IsAsset || Loading > 0) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.m_Components.ToList())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                if (active && !mb.m_Awoken && go.activeInHierarchy)
                {
                    mb.m_Awoken = true;
                    Call(mb, "Awake");
                }
                bool live = mb.enabled && go.activeInHierarchy && mb.m_Awoken && !mb.m_Destroyed;
                if (live != mb.m_Live)
                {
                    mb.m_Live = live;
                    Call(mb, live ? "OnEnable" : "OnDisable");
                }
            }
            if (children)
                foreach (Transform child in go.transform.m_Children.ToList()) Sync(child.gameObject);
        }

        internal static void SyncAll()
        {
            foreach (GameObject go in Objects.ToList()) if (go.transform.parent == null && !go.m_Destroyed) Sync(go);
        }

        static MethodInfo Find(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(flags).Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return s_Methods[(type, name)] = m;
        }

        /// <summary>Calls a script's method by name as Unity does; an exception is logged and the loop goes on.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // An Awake or OnEnable that returns IEnumerator is run here as a coroutine, as
                // Start is. Unity runs Start as a coroutine but not Awake or OnEnable.
                if (result is IEnumerator routine && (name == "Start" || name == "Awake" || name == "OnEnable")) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            Host.Errors.Add(e);
            Host.LogHandler("Exception: " + e);
        }

        internal static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            EventSystem.Process();
            foreach (MonoBehaviour mb in Behaviours.ToList())
                if (mb.m_Live && !mb.m_Started && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in Behaviours.ToList())
                if (mb.m_Live && mb.m_Started && !mb.m_Destroyed) Call(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (Animator animator in Object.FindObjectsOfType<Animator>()) if (animator.enabled) animator.Advance(Time.deltaTime);
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>()) source.Advance(Time.unscaledDeltaTime);
            foreach (MonoBehaviour mb in Behaviours.ToList())
                if (mb.m_Live && mb.m_Started && !mb.m_Destroyed) Call(mb, "LateUpdate");
            // OnGUI runs once a frame with a single event that reflects only the left button, and
            // Event.button stays 0. Unity calls OnGUI several times a frame, with at least a
            // Layout and a Repaint pass plus one call per input event, and fills in which button
            // was pressed.
            Event.current = new Event
            {
                type = Input.GetMouseButtonDown(0) ? EventType.MouseDown : Input.GetMouseButtonUp(0) ? EventType.MouseUp : EventType.Repaint,
                mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)
            };
            foreach (MonoBehaviour mb in Behaviours.ToList())
                if (mb.m_Live && mb.m_Started && !mb.m_Destroyed) Call(mb, "OnGUI");
            try { DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime); }
            catch (Exception e) { LogException(e); }
            RunCoroutines(true);
            RunDestroys();
            if (PendingScene != null)
            {
                string name = PendingScene;
                PendingScene = null;
                LoadScene(name);
            }
        }

        internal static void LoadScene(string name)
        {
            foreach (GameObject go in Objects.ToList())
                if (go.transform.parent == null && !go.m_DontDestroy && !go.m_Destroyed) DestroyNow(go);
            Application.s_LoadedLevelName = name;
            Host.Scenes.TryGetValue(name, out Action build);
            if (build != null)
            {
                try { Host.BuildScene(build); }
                catch (Exception e) { LogException(e); }
            }
            // Unity itself logs nothing when a scene loads; this stub adds this line to the log.
            Debug.Log("Scene loaded: " + name);
        }

        // Coroutines ------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine { m_Owner = owner, m_Root = routine };
            co.m_Stack.Push(routine);
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in Coroutines.Where(c => c.m_Owner == (object)owner && which(c)).ToList())
            {
                co.m_Done = true;
                Coroutines.Remove(co);
            }
        }

        static bool Waiting(Coroutine co, bool endOfFrame)
        {
            switch (co.m_Wait)
            {
                case null: return endOfFrame;
                case WaitForEndOfFrame _: return !endOfFrame;
                case WaitForSeconds _: return endOfFrame || Time.time < co.m_WaitUntil;
                case WaitForSecondsRealtime _: return endOfFrame || Time.realtimeSinceStartup < co.m_WaitUntil;
                case Coroutine inner: return !inner.m_Done;
                // A custom yield instruction is tested in both passes of the frame. If it stops
                // waiting after the first pass, it resumes in the end-of-frame pass of the same
                // frame. Unity tests keepWaiting once a frame, after Update and before LateUpdate.
                case CustomYieldInstruction custom: return custom.keepWaiting;
                default: return endOfFrame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in Coroutines.ToList())
            {
                if (co.m_Done) continue;
                if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    co.m_Done = true;
                    Coroutines.Remove(co);
                    continue;
                }
                if (!Waiting(co, endOfFrame)) Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    more = false;
                    co.m_Stack.Clear();
                    break;
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested && !(yielded is CustomYieldInstruction))
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = yielded;
                if (yielded is WaitForSeconds w) co.m_WaitUntil = Time.time + w.m_Seconds;
                if (yielded is WaitForSecondsRealtime r) co.m_WaitUntil = Time.realtimeSinceStartup + r.m_Seconds;
                return;
            }
            co.m_Done = true;
            Coroutines.Remove(co);
        }

        // Invoke ------------------------------------------------------------------------------

        internal static void Invoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            Invokes.Add(new InvokeCall { Target = mb, Method = method, At = Time.time + time, Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            Invokes.RemoveAll(i => i.Target == (object)mb && (method == null || i.Method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return Invokes.Any(i => i.Target == (object)mb && (method == null || i.Method == method));
        }
        static void RunInvokes()
        {
            foreach (InvokeCall call in Invokes.ToList())
            {
                if (!Invokes.Contains(call) || Time.time < call.At) continue;
                if (!call.Target)
                {
                    Invokes.Remove(call);
                    continue;
                }
                if (call.Repeat > 0) call.At += call.Repeat;
                else Invokes.Remove(call);
                Call(call.Target, call.Method);
            }
        }

        // Destroy -----------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        static void RunDestroys()
        {
            foreach (var d in Destroys.ToList())
                if (Time.time >= d.Value || d.Value <= Time.time + 1e-5f)
                {
                    Destroys.Remove(d);
                    if (d.Key) DestroyNow(d.Key);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.m_Destroyed) return;
                bool wasActive = go.m_ActiveSelf;
                go.m_ActiveSelf = false;
                if (wasActive) Sync(go);
                CallDestroy(go);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.m_Destroyed = true;
                    if (mb.m_Live) { mb.m_Live = false; Call(mb, "OnDisable"); }
                    if (mb.m_Awoken) Call(mb, "OnDestroy");
                    Behaviours.Remove(mb);
                }
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else if (obj != null) obj.m_Destroyed = true;
        }
        static void CallDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToList())
                if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                {
                    mb.m_Destroyed = true;
                    Call(mb, "OnDestroy");
                }
            foreach (Transform child in go.transform.m_Children.ToList()) CallDestroy(child.gameObject);
        }
        internal static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToList()) Remove(child.gameObject);
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour mb) Behaviours.Remove(mb);
            }
            Objects.Remove(go);
            Coroutines.RemoveAll(co => co.m_Owner.gameObject == (object)go);
            Invokes.RemoveAll(i => i.Target.gameObject == (object)go);
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours.ToList()) if (mb.m_Awoken) Call(mb, "OnApplicationQuit");
        }
    }
}
