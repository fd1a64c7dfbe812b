// Stand-in for Unity's player loop. Engine is not a Unity class: it is the host's side of the
// engine stand-in (the player drives frames with Step, tests call Reset, network code posts to the
// main thread). It calls the lifecycle messages by reflection, runs coroutines and Invoke calls in
// simulated time, destroys objects and loads scenes at the end of a frame, and records what the
// game played, vibrated, opened, drew and asked of Facebook. Time, Coroutine, WaitForSeconds and AsyncOperation are here too.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> SceneBuilder;
        public static bool QuitRequested { get; internal set; }
        public static TouchScreenKeyboard Keyboard { get; internal set; }
        public static readonly List<string> Sounds = new List<string>();
        public static int Vibrations { get; internal set; }
        public static readonly List<string> OpenedURLs = new List<string>();
        public static readonly List<string> AppRequests = new List<string>();
        public static readonly List<string> GuiLabels = new List<string>();

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<(System.Type, string, int), MethodInfo> methods = new Dictionary<(System.Type, string, int), MethodInfo>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static GameObject adding;      // the object a component is being added to
        internal static int suspend;            // > 0: no Awake/OnEnable/OnDisable (scene build, cloning)
        internal static int frame;
        internal static double now;             // scaled time
        internal static float deltaTime;
        internal static string sceneName = "";

        // All root objects in creation order: the scene's and the DontDestroyOnLoad ones.
        public static IEnumerable<GameObject> Roots
        {
            get { return roots.FindAll(r => !r.destroyed); }
        }

        // Any thread; runs on the main thread at the start of the next frame.
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        public static void PressKey(KeyCode key)
        {
            keysNext.Add(key);
        }

        internal static bool IsKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static void Type(string text)
        {
            if (Keyboard == null)
                return;
            Keyboard.text = text;
            Keyboard.done = true;
        }

        public static void Step(float seconds)
        {
            frame++;
            // Unity caps deltaTime at Time.maximumDeltaTime, but this stub never caps it. Step(2f)
            // at timeScale 1 moves deltaTime, now and every WaitForSeconds timer on by the full 2
            // seconds.
            deltaTime = seconds * Time.timeScale;
            now += deltaTime;
            keysDown = keysNext;
            keysNext = new HashSet<KeyCode>();

            for (int n = posted.Count; n > 0 && posted.TryDequeue(out Action action); n--)
                Guard(action, "posted action");

            // Start once before the first Update; objects made during this frame start next frame.
            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (mb.live && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in snapshot)
                if (mb.live && mb.started && !mb.destroyed)
                    Message(mb, "Update");

            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.due > now || !invokes.Contains(inv))
                    continue;
                if (inv.rate > 0f)
                    inv.due += inv.rate;
                else
                    invokes.Remove(inv);
                if (inv.owner.destroyed)
                {
                    invokes.Remove(inv);
                    continue;
                }
                // A method name that matches nothing is skipped silently here, where Unity logs an
                // error that the method couldn't be called.
                Message(inv.owner, inv.method);
            }

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                else if (Ready(co))
                    Advance(co);
            }
            coroutines.RemoveAll(c => c.done);

            GuiLabels.Clear();
            // Unity calls OnGUI at least twice per frame, for its layout and repaint events. This
            // stub calls it once per live behaviour per frame, after clearing GuiLabels, so only
            // the latest frame's labels remain.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && !mb.destroyed)
                    Message(mb, "OnGUI");

            // End of frame: pending Destroy, then a pending scene load.
            DestroyPending();
            while (pendingLoads.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                LoadScene(load.Key);
                load.Value.isDone = true;
            }
            keysDown.Clear();
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && !mb.destroyed)
                    Message(mb, "OnApplicationPause", paused);
        }

        public static void SendApplicationQuit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && !mb.destroyed)
                    Message(mb, "OnApplicationQuit");
        }

        // A fresh engine: every object dropped without callbacks (old references compare equal to null).
        public static void Reset()
        {
            foreach (GameObject root in roots)
                Drop(root);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingLoads.Clear();
            while (posted.TryDequeue(out Action action))
            {
            }
            keysNext.Clear();
            keysDown.Clear();
            Keyboard = null;
            QuitRequested = false;
            Sounds.Clear();
            Vibrations = 0;
            OpenedURLs.Clear();
            AppRequests.Clear();
            GuiLabels.Clear();
            adding = null;
            suspend = 0;
            frame = 0;
            now = 0;
            deltaTime = 0f;
            Time.timeScale = 1f;
            sceneName = "";
        }

        static void Drop(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                Drop(child.gameObject);
        }

        internal static void LoadSceneAsync(string name, AsyncOperation op)
        {
            pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
        }

        // Destroys the scene's roots, builds the next one, then wakes what the builder made.
        static void LoadScene(string name)
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.dontDestroyOnLoad)
                    DestroyNow(root);
            behaviours.RemoveAll(b => b.destroyed);
            sceneName = name;
            suspend++;
            try
            {
                SceneBuilder?.Invoke(name);
            }
            finally
            {
                suspend--;
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                Sync(mb);
        }

        // Brings a behaviour to its due state: Awake the first time its object is active, then
        // OnEnable/OnDisable as it becomes live or not. Coroutines stop when the object goes inactive.
        internal static void Sync(MonoBehaviour mb)
        {
            if (suspend > 0 || mb.destroyed)
                return;
            if (!mb.gameObject.activeInHierarchy)
            {
                if (mb.live)
                {
                    mb.live = false;
                    Message(mb, "OnDisable");
                }
                foreach (Coroutine co in coroutines)
                    if (co.owner == mb)
                        co.done = true;
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
                if (mb.destroyed || !mb.gameObject.activeInHierarchy)
                    return;
            }
            if (mb.enabledFlag && !mb.live)
            {
                mb.live = true;
                Message(mb, "OnEnable");
            }
            else if (!mb.enabledFlag && mb.live)
            {
                mb.live = false;
                Message(mb, "OnDisable");
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (suspend > 0)
                return;
            var list = new List<MonoBehaviour>();
            Collect(go, list);
            foreach (MonoBehaviour mb in list)
                Sync(mb);
        }

        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb)
                    list.Add(mb);
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, list);
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    if (obj.destroyed)
                        continue;
                    if (obj is GameObject go)
                        DestroyNow(go);
                    else if (obj is Component c && !(c is Transform))
                    {
                        c.gameObject.components.Remove(c);
                        DestroyComponent(c);
                    }
                    else if (!(obj is Component))
                        obj.destroyed = true;
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void DestroyNow(GameObject go)
        {
            Transform parent = go.transform.parentT;
            if (parent != null)
                parent.children.Remove(go.transform);
            else
                roots.Remove(go);
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live)
                {
                    mb.live = false;
                    Message(mb, "OnDisable");
                }
                if (mb.awoken)
                    Message(mb, "OnDestroy");
                foreach (Coroutine co in coroutines)
                    if (co.owner == mb)
                        co.done = true;
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
        }

        // Runs a coroutine up to its next yield; a nested IEnumerator runs to its end first.
        internal static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[engine] coroutine of " + co.owner.GetType().Name + ": " + e);
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object wait = top.Current;
                if (wait is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = wait;
                co.frame = frame;
                if (wait is WaitForSeconds w)
                    co.resumeAt = now + w.seconds;
                return;
            }
            co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.frame >= frame)
                return false;
            if (co.wait is WaitForSeconds)
                return now >= co.resumeAt;
            if (co.wait is AsyncOperation op)
                return op.isDone;
            if (co.wait is WWW www)
                return www.isDone;
            if (co.wait is Coroutine other)
                return other.done;
            return true;
        }

        // Calls a message method by name (private ones and base classes' too), as Unity does.
        static void Message(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m != null)
                Guard(() => m.Invoke(mb, args), mb.GetType().Name + "." + name);
        }

        static MethodInfo FindMethod(System.Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found))
                return found;
            System.Type[] args = argCount == 0 ? System.Type.EmptyTypes : new[] { typeof(bool) };
            for (System.Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            methods[key] = found;
            return found;
        }

        // As Unity does, an exception in one script is logged and the frame goes on.
        static void Guard(Action action, string what)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Console.Error.WriteLine("[engine] " + what + ": " + e);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return Engine.deltaTime; }
        }

        public static float timeScale { get; set; } = 1f;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unity's AsyncOperation exposes isDone as a public read-only property with a progress
        /// value. Here it is an internal flag that game code cannot read, and only the end-of-frame
        /// scene load in Step sets it.
        /// </summary>
        internal bool isDone;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner)
        {
            this.owner = owner;
        }
    }
}
