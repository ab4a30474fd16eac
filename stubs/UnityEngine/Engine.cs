// Stand-in for the Unity player loop: object registry, MonoBehaviour messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit), coroutines, Invoke,
// Instantiate/Destroy and scene loads. A frame advances Time by a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the Unity player loop with static lists of live objects, woken and started
    /// behaviours, coroutines, pending invokes and delayed destroys. Lifecycle messages are found
    /// by name through reflection and cached per type, and an exception a message throws is logged
    /// rather than passed on. Each Step advances the clock, then runs Start, FixedUpdate, physics,
    /// Update, invokes, coroutines, LateUpdate, end-of-frame coroutines and due destroys, in that
    /// order. A coroutine is a stack of enumerators, so a yielded enumerator runs nested until it
    /// ends. Reset clears all shared state between runs.
    /// </summary>
    public class YieldInstruction { internal virtual bool keepWaiting => false; }
    /// <summary>
    /// Unity's CustomYieldInstruction is abstract and waits while its own keepWaiting is true; this
    /// one declares no such member and never waits.
    /// </summary>
    public class CustomYieldInstruction : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly float mUntil;
        public WaitForSeconds(float seconds) { mUntil = Time.time + seconds; }
        internal override bool keepWaiting => Time.time < mUntil;
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        readonly float mUntil;
        public WaitForSecondsRealtime(float seconds) { mUntil = Time.realtimeSinceStartup + seconds; }
        internal override bool keepWaiting => Time.realtimeSinceStartup < mUntil;
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// In Unity this resumes after the physics step; here it never waits, so the coroutine resumes
    /// in the same frame's pass after Update.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitUntil : YieldInstruction
    {
        readonly Func<bool> mPredicate;
        public WaitUntil(Func<bool> predicate) { mPredicate = predicate; }
        internal override bool keepWaiting => !mPredicate();
    }
    public sealed class WaitWhile : YieldInstruction
    {
        readonly Func<bool> mPredicate;
        public WaitWhile(Func<bool> predicate) { mPredicate = predicate; }
        internal override bool keepWaiting => mPredicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Unity reports progress in steps and holds it at 0.9 while allowSceneActivation is false;
        /// here progress is only 0 or 1, and allowSceneActivation has no effect in this class.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        internal override bool keepWaiting => !isDone;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal bool done;
        internal override bool keepWaiting => !done;
    }

    /// <summary>Runs the frame loop. The example and the tests drive it.</summary>
    public static class Engine
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        /// <summary>Loaded prefabs: what is put under one becomes part of the asset, not of the scene.</summary>
        internal static readonly HashSet<GameObject> Assets = new HashSet<GameObject>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly HashSet<MonoBehaviour> sAwoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> sStarted = new HashSet<MonoBehaviour>();
        static readonly List<(MonoBehaviour target, string method, float at, float rate)> sInvokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object target, float at)> sDelayedDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool sQuitRequested;

        // Unity's runtime carries the Windows code pages (e.g. 1252) that spreadsheet readers ask for.
        static Engine() => System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

        /// <summary>Runs frames in real time, one each unscaledDeltaTime, until Application.Quit or until maxFrames have run (0: no limit); afterFrame is called after each.</summary>
        public static int Run(int maxFrames, Action afterFrame = null)
        {
            int frames = 0;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!sQuitRequested && (maxFrames <= 0 || frames < maxFrames))
            {
                Step();
                frames++;
                afterFrame?.Invoke();
                double left = frames * Time.unscaledDeltaTime * 1000 - clock.Elapsed.TotalMilliseconds;
                if (left > 0) System.Threading.Thread.Sleep((int)left);
            }
            Quit();
            return frames;
        }

        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            foreach (MonoBehaviour b in Live())
            {
                if (b.mDestroyed || !b.isActiveAndEnabled || sStarted.Contains(b)) continue;
                sStarted.Add(b);
                Call(b, "Start", null);
            }
            // Unity runs FixedUpdate zero or more times a frame, as the fixed timestep requires;
            // here it runs exactly once per Step.
            foreach (MonoBehaviour b in Live()) if (sStarted.Contains(b) && b.isActiveAndEnabled) Call(b, "FixedUpdate", null);
            Physics2D.Simulate();
            foreach (MonoBehaviour b in Live()) if (sStarted.Contains(b) && b.isActiveAndEnabled) Call(b, "Update", null);
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour b in Live()) if (sStarted.Contains(b) && b.isActiveAndEnabled) Call(b, "LateUpdate", null);
            RunCoroutines(true);
            foreach (var d in sDelayedDestroy.Where(d => d.at <= Time.time).ToList())
            {
                sDelayedDestroy.Remove(d);
                DestroyNow(d.target);
            }
        }

        /// <summary>Raises OnApplicationQuit on every live behaviour once.</summary>
        public static void Quit()
        {
            sQuitRequested = true;
            foreach (MonoBehaviour b in Live()) Call(b, "OnApplicationQuit", null);
        }

        /// <summary>Clears every object, coroutine and the clock, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToList()) DestroyNow(go);
            Objects.Clear(); sCoroutines.Clear(); sAwoken.Clear(); sStarted.Clear(); sInvokes.Clear(); sDelayedDestroy.Clear();
            sQuitRequested = false;
            Time.Reset();
            Screen.Reset();
            Input.Clear();
            SceneManagement.SceneManager.sActive = "Main";
        }

        // The EventSystem comes first, as Unity's script execution order puts it (-1000): menus
        // take a frame's UI events before the game's scripts read its keys.
        static List<MonoBehaviour> Live() =>
            Objects.ToList().SelectMany(g => g.mComponents.ToList()).OfType<MonoBehaviour>().Where(b => !b.mDestroyed)
                .OrderBy(b => b is EventSystems.EventSystem ? -1000 : 0).ToList();

        internal static MethodInfo Method(Type t, string name)
        {
            if (sMethods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == name && i.GetParameters().Length <= 1);
            return sMethods[(t, name)] = m;
        }

        internal static object Call(object target, string name, object arg)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour b && c.gameObject.activeInHierarchy && !Asset(c.gameObject)) Wake(b);
        }

        static bool Asset(GameObject go) => !Objects.Contains(go.transform.root.gameObject);

        static void Wake(MonoBehaviour b)
        {
            if (sAwoken.Add(b)) Call(b, "Awake", null);
            if (!b.mDestroyed && b.isActiveAndEnabled) Call(b, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (Asset(go)) return;
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!b.enabled) continue;
                if (active && b.gameObject.activeInHierarchy) Wake(b);
                else if (!active && sAwoken.Contains(b))
                {
                    Call(b, "OnDisable", null);
                    StopAllCoroutines(b);
                }
            }
        }

        internal static void EnabledChanged(Behaviour c)
        {
            if (!(c is MonoBehaviour b) || !c.gameObject.activeInHierarchy || Asset(c.gameObject)) return;
            if (b.enabled) Wake(b);
            else if (sAwoken.Contains(b)) Call(b, "OnDisable", null);
        }

        internal static void SendMessage(GameObject go, string method, object value)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) Call(b, method, value);
        }

        internal static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject root in Objects.Where(g => g.transform.parent == null && g.activeInHierarchy).ToList())
            {
                if (parts.Length == 1)
                {
                    GameObject hit = root.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == parts[0]);
                    if (hit != null) return hit;
                }
                else if (root.name == parts[0])
                {
                    Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        internal static IEnumerable<Object> FindObjectsOfType(Type t)
        {
            foreach (GameObject go in Objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                if (t.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.mComponents.ToList())
                    if (!c.mDestroyed && t.IsInstanceOfType(c) && (!(c is Behaviour be) || be.enabled)) yield return c;
            }
        }

        internal static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // Unity ignores a non-root object here and logs a warning; this stub marks the
            // object's root instead, so the whole tree survives a scene load.
            if (go != null) go.transform.root.gameObject.mDontDestroy = true;
        }

        internal static void LoadScene()
        {
            foreach (GameObject go in Objects.Where(g => g.transform.parent == null && !g.mDontDestroy).ToList()) DestroyNow(go);
        }

        internal static void Destroy(Object o, float delay)
        {
            if (o is null) return;
            if (delay > 0) { sDelayedDestroy.Add((o, Time.time + delay)); return; }
            // Unity destroys at the end of the frame; here the object goes at once, which the
            // callers cannot tell apart except for reads of the destroyed object itself.
            DestroyNow(o);
        }

        static readonly HashSet<Object> sDestroying = new HashSet<Object>();

        static void DestroyNow(Object o)
        {
            // An object already being destroyed (its OnDestroy destroying its parent) goes once.
            if (o is null || o.mDestroyed || !sDestroying.Add(o)) return;
            try { Release(o); } finally { sDestroying.Remove(o); }
        }

        static void Release(Object o)
        {
            if (o is GameObject go)
            {
                // As in Unity, the whole tree is disabled before anything in it is destroyed.
                List<GameObject> tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
                foreach (GameObject g in tree.Where(g => g.activeInHierarchy).ToList())
                    foreach (MonoBehaviour b in g.mComponents.OfType<MonoBehaviour>().ToList())
                        if (sAwoken.Contains(b) && b.enabled) Call(b, "OnDisable", null);
                foreach (GameObject g in Enumerable.Reverse(tree))
                {
                    foreach (Component c in g.mComponents.ToList()) DestroyComponent(c, false);
                    g.mDestroyed = true;
                    Objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.mComponents.Remove(c);
            }
            else o.mDestroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour b && sAwoken.Contains(b))
            {
                if (active && b.enabled) Call(b, "OnDisable", null);
                Call(b, "OnDestroy", null);
                StopAllCoroutines(b);
                CancelInvoke(b, null);
                sAwoken.Remove(b);
                sStarted.Remove(b);
            }
            c.mDestroyed = true;
        }

        internal static Transform TransformOf(Object o) => (o as GameObject)?.transform ?? (o as Component)?.transform;

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is Component comp)
            {
                var go = (GameObject)Clone(comp.gameObject, parent);
                int index = comp.gameObject.mComponents.IndexOf(comp);
                return go.mComponents[index];
            }
            if (!(original is GameObject src))
            {
                // Unity's Instantiate copies the serialized data of such an object; this stub
                // makes a fresh instance with only the name copied.
                var copy = (Object)Activator.CreateInstance(original.GetType());
                copy.name = original.name;
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(src, map);
            clone.name = src.name + "(Clone)";
            clone.transform.SetParent(parent, false);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (clone.activeInHierarchy) ActiveChanged(clone, true);
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform)
            {
                layer = src.layer, tag = src.tag, mActiveSelf = src.mActiveSelf
            };
            Objects.Remove(go);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform rs) ((RectTransform)go.transform).sizeDelta = rs.sizeDelta;
            foreach (Component c in src.mComponents.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(go);
                go.mComponents.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            Objects.Add(go);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.FieldType.IsClass && f.FieldType != typeof(string)) continue;
                    // As Unity, a script's copy keeps only what is serialized: public or
                    // [SerializeField] fields, not dictionaries; lists are copied, not shared.
                    // The engine's own components keep all their state.
                    bool script = t.Namespace == null || !t.Namespace.StartsWith("UnityEngine");
                    if (script && !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(from);
                    if (v is IList list && f.FieldType.IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object e in list) copy.Add(e is Object o && map.TryGetValue(o, out Object m) ? m : e);
                        v = copy;
                    }
                    else if (v is Object u && map.TryGetValue(u, out Object mapped)) v = mapped;
                    else if (v is Array a && !(a.GetType().GetElementType()!.IsValueType))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        v = copy;
                    }
                    // A field holding a plain serializable class is assigned as it is, so the
                    // clone and the original share one instance, whereas Unity gives the clone its
                    // own copy.
                    f.SetValue(to, v);
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            Advance(c);
            if (!c.done) sCoroutines.Add(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null) return;
            c.done = true;
            sCoroutines.Remove(c);
        }

        internal static void StopCoroutine(IEnumerator e)
        {
            foreach (Coroutine c in sCoroutines.Where(c => c.stack.Contains(e)).ToList()) StopCoroutine(c);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in sCoroutines.Where(c => c.owner == (object)owner).ToList()) StopCoroutine(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in sCoroutines.ToList())
            {
                if (c.done) continue;
                if ((c.waitingOn is WaitForEndOfFrame) != endOfFrame) continue;
                if (c.waitingOn is YieldInstruction y && y.keepWaiting) continue;
                if (c.owner.mDestroyed) { StopCoroutine(c); continue; }
                Advance(c);
                if (c.done) sCoroutines.Remove(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                return;
            }
            c.done = true;
        }

        internal static void Invoke(MonoBehaviour target, string method, float time, float rate) =>
            sInvokes.Add((target, method, Time.time + time, rate));

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            sInvokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour target, string method) =>
            sInvokes.Any(i => i.target == (object)target && i.method == method);

        static void RunInvokes()
        {
            foreach (var i in sInvokes.ToList())
            {
                if (i.at > Time.time || !sInvokes.Contains(i)) continue;
                sInvokes.Remove(i);
                if (i.rate > 0) sInvokes.Add((i.target, i.method, i.at + i.rate, i.rate));
                if (!i.target.mDestroyed) Call(i.target, i.method, null);
            }
        }
    }
}
