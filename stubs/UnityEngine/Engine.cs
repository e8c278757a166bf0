// Stand-in for the game engine's player loop (UnityEngine): the scene's objects, the script messages
// in the engine's order, coroutines and scene loading, on a fixed frame step of game time. The start
// (host/) builds the scenes through Engine.BuildScene and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingOn;
        internal int yieldFrame;
        internal double yieldTime;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public static class Engine
    {
        public const float FrameStep = 0.02f;
        /// <summary>Builds the scene of that name (the start's part); false when there is none.</summary>
        public static Func<string, bool> BuildScene = name => false;
        public static int frame;
        public static double time;
        public static bool quitRequested;
        internal static string activeScene = "";
        internal static string pendingScene;

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;

        /// <summary>Takes a built object out of the scene, to stand as a prefab.</summary>
        public static GameObject Prefab(GameObject g) { roots.Remove(g); return g; }
        internal static void AddRoot(GameObject g) { if (!roots.Contains(g)) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) { roots.Remove(g); }
        internal static bool InScene(GameObject root) { return roots.Contains(root) && !root.destroyed; }
        internal static void KeepOnLoad(GameObject root) { kept.Add(root); }

        /// <summary>Every object of the scene in its order (depth first), or only the active ones.</summary>
        public static IEnumerable<GameObject> AllObjects(bool includeInactive)
        {
            foreach (GameObject r in roots.ToList())
                foreach (GameObject g in Walk(r, includeInactive)) yield return g;
        }
        static IEnumerable<GameObject> Walk(GameObject g, bool includeInactive)
        {
            if (g.destroyed || (!includeInactive && !g.activeSelf)) yield break;
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Walk(c.gameObject, includeInactive)) yield return d;
        }
        static IEnumerable<MonoBehaviour> ActiveScripts()
        {
            return AllObjects(false).Where(g => !Dying(g)).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).ToList();
        }

        internal static object Send(MonoBehaviour b, string message)
        {
            Type t = b.GetType();
            if (!messages.TryGetValue((t, message), out MethodInfo m))
            {
                m = null;
                for (Type k = t; k != null && m == null && k != typeof(MonoBehaviour); k = k.BaseType)
                    m = k.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(t, message)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }
        public static void LogException(Exception e)
        {
            string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " (" + at + ")");
        }

        /// <summary>An object (and its children) became active in the scene: Awake the first time, then OnEnable.</summary>
        internal static void Enabled(GameObject g)
        {
            if (loading) return;
            foreach (GameObject o in Walk(g, false).ToList())
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (o.destroyed || !o.activeInHierarchy) break;
                    if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
                    if (b.enabled && o.activeInHierarchy) Send(b, "OnEnable");
                }
        }
        internal static void Disabled(GameObject g)
        {
            foreach (GameObject o in Walk(g, false).ToList())
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>())
                    if (b.awoken && b.enabled) Send(b, "OnDisable");
        }

        internal static void Destroy(Object o)
        {
            if (o == null || toDestroy.Contains(o)) return;
            toDestroy.Add(o);
        }
        /// <summary>
        /// Sends OnDisable but never OnDestroy, which Unity sends to each script of a destroyed
        /// object.
        /// </summary>
        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            if (g.activeInHierarchy) Disabled(g);
            foreach (GameObject o in Walk(g, true).ToList())
            {
                o.destroyed = true;
                foreach (Component c in o.components) c.destroyed = true;
            }
            if (g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
            roots.Remove(g);
            kept.Remove(g);
        }
        static void FlushDestroyed()
        {
            foreach (Object o in toDestroy.ToList())
            {
                if (o is GameObject g) DestroyNow(g);
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
                else o.destroyed = true;
            }
            toDestroy.Clear();
        }
        internal static bool Dying(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parentTransform)
                if (toDestroy.Contains(t.gameObject)) return true;
            return false;
        }

        /// <summary>A copy of the object with its children and components; references inside it point into the copy.</summary>
        internal static GameObject Instantiate(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, map);
            foreach (Object o in map.Values)
                if (o is Component c) Remap(c, map);
            AddRoot(copy);
            Enabled(copy);
            return copy;
        }
        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, false) { active = source.active };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.localScale = source.transform.localScale;
            g.transform.localPosition = source.transform.localPosition;
            foreach (Component c in source.components.Skip(1))
            {
                // MemberwiseClone shares lists, arrays and other reference fields between original
                // and copy. Unity gives the copy its own copies of serialized lists and arrays.
                Component k = c.CloneFor(g);
                if (k is MonoBehaviour m) { m.awoken = false; m.started = false; }
                g.components.Add(k);
                map[c] = k;
            }
            if (parent != null) { g.transform.parentTransform = parent; parent.children.Add(g.transform); }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only fields that hold a single Object are pointed into the copy. References inside
            // lists or arrays still point at the original, which Unity would remap.
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object v && map.TryGetValue(v, out Object n))
                        f.SetValue(c, n);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == owner).ToList()) { co.done = true; coroutines.Remove(co); }
        }
        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            co.waitingOn = co.routine.Current;
            co.yieldFrame = frame;
            co.yieldTime = time;
        }
        static bool Alive(Coroutine co)
        {
            return !co.owner.destroyed && co.owner.gameObject.activeInHierarchy && !Dying(co.owner.gameObject);
        }
        /// <summary>Coroutines in the order they were started, except that replies arrive in the order the requests were sent.</summary>
        static void RunCoroutines(bool endOfFrame)
        {
            var order = coroutines.Where(c => !(c.waitingOn is WWW)).Concat(coroutines.Where(c => c.waitingOn is WWW).OrderBy(c => ((WWW)c.waitingOn).sequence));
            foreach (Coroutine co in order.ToList())
            {
                if (co.done) continue;
                if (!Alive(co)) { coroutines.Remove(co); continue; }
                object w = co.waitingOn;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame || co.yieldFrame >= frame) ready = false;
                else if (w is WaitForSeconds s) ready = time + 1e-6 >= co.yieldTime + s.seconds;
                else if (w is WWW www) ready = www.isDone;
                else if (w is AsyncOperation op) ready = op.isDone;
                else if (w is Coroutine inner) ready = inner.done;
                else ready = true;
                if (ready) Advance(co);
            }
        }

        /// <summary>Loads the named scene now: the old scene's objects go, those kept on load stay.</summary>
        public static bool LoadNow(string name)
        {
            FlushDestroyed();
            foreach (GameObject r in roots.ToList())
                if (!kept.Contains(r)) DestroyNow(r);
            string previous = activeScene;
            activeScene = name;
            loading = true;
            bool built;
            try { built = BuildScene(name); }
            finally { loading = false; }
            if (!built)
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                activeScene = previous;
                return false;
            }
            foreach (GameObject r in roots.ToList())
                if (!kept.Contains(r) && r.activeSelf) Enabled(r);
            if (frame > 0)
                foreach (MonoBehaviour b in ActiveScripts()) if (b.enabled) Send(b, "OnLevelWasLoaded");
            return true;
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Step()
        {
            SceneManagement.SceneManager.LoadPending();
            frame++;
            time += FrameStep;
            // No FixedUpdate message is ever sent. Only coroutines yielding WaitForFixedUpdate
            // resume here, once per frame.
            RunCoroutinesOfKind(typeof(WaitForFixedUpdate));
            foreach (MonoBehaviour b in ActiveScripts())
                if (!b.started && b.enabled && !b.destroyed)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            foreach (MonoBehaviour b in ActiveScripts()) if (Live(b)) Send(b, "Update");
            RunCoroutines(false);
            LeanTween.Step(FrameStep);
            foreach (MonoBehaviour b in ActiveScripts()) if (Live(b)) Send(b, "LateUpdate");
            RunCoroutines(true);
            FlushDestroyed();
            Input.EndFrame();
            // Quitting exits the process at the end of the frame without sending
            // OnApplicationQuit, which Unity sends before the player closes.
            if (quitRequested) { PlayerPrefs.Save(); Console.Out.Flush(); Environment.Exit(0); }
        }
        static bool Live(MonoBehaviour b) { return b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }
        static void RunCoroutinesOfKind(Type kind)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.waitingOn != null && co.waitingOn.GetType() == kind && co.yieldFrame < frame)
                {
                    if (Alive(co)) Advance(co); else coroutines.Remove(co);
                }
        }
    }
}
