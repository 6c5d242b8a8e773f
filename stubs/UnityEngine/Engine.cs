// Stand-in for the Unity player loop: the scene's objects, Awake/Start/Update order, coroutines,
// delayed destroys, copies and level loads. The host builds the scenes and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        // Scene builders by level name, registered by the host.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        // Everything the game reports (sounds, dialogs, requests, GUI boxes, errors), read by the host.
        public static readonly List<string> log = new List<string>();
        // While true, new game objects are prefabs: kept out of the scene until instantiated.
        public static bool makingPrefab;
        public static float frameTime = 0.02f;
        public static bool quit;
        internal static bool loading;
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingLevel;
        static float fixedAccum;

        public static void Log(string line) => log.Add(line);

        public static void SetTouches(IEnumerable<Touch> list) { touches.Clear(); touches.AddRange(list); }
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        // Empties the world: every object, pending destroy, coroutine and timer (a fresh player).
        public static void Reset()
        {
            objects.Clear(); doomed.Clear(); routines.Clear(); log.Clear(); touches.Clear(); keysDown.Clear();
            pendingLevel = null; fixedAccum = 0; quit = false; makingPrefab = false; loading = false;
            Time.time = 0; Time.timeScale = 1; Time.frameCount = 0;
            Application.loadedLevelName = null;
        }

        public static void LoadNow(string level)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Kill(go);
            Application.loadedLevelName = level;
            RenderSettings.fog = false;   // fog is a scene's setting; the host's scenes start without it
            Log($"level loaded: {level}");
            loading = true;
            try { scenes[level](); }
            finally { loading = false; }
            foreach (GameObject go in objects.Where(g => g.activeInHierarchy).ToList()) Awake(go, false);
        }

        internal static void RequestLevel(string level)
        {
            if (scenes.ContainsKey(level)) pendingLevel = level;
            else Log($"level {level}: no such scene here, staying in {Application.loadedLevelName}");
        }

        static IEnumerable<MonoBehaviour> Live() => objects.ToList().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        public static void Frame()
        {
            float dt = frameTime;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live().Where(b => !b.started).ToList())
            {
                if (!Runs(b) || b.started) continue;
                b.started = true;
                Call(b, "Start");
            }
            float scaled = Time.deltaTime;
            fixedAccum += scaled;
            while (fixedAccum >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour b in Live().ToList()) if (Runs(b) && b.started) Call(b, "FixedUpdate");
            }
            Time.deltaTime = scaled;
            // No LateUpdate is sent in this stub, whereas Unity calls LateUpdate on every running
            // behaviour each frame after Update.
            foreach (MonoBehaviour b in Live().ToList()) if (Runs(b) && b.started) Call(b, "Update");
            foreach (Coroutine c in routines.ToList()) Resume(c);
            routines.RemoveAll(c => c.done);
            foreach (MonoBehaviour b in Live().ToList()) if (Runs(b) && b.started) Call(b, "OnGUI");
            foreach (var d in doomed.Where(d => d.at <= Time.time + 1e-5f).ToList())
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
            keysDown.Clear();
            Time.frameCount++;
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadNow(level);
            }
        }

        public static bool Handles(Component c, string message) => FindMethod(c.GetType(), message, -1) != null;

        internal static MethodInfo FindMethod(Type type, string name, object value) => FindMethod(type, name, value == null ? -1 : 1);

        static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == (args < 0 ? 0 : args)) ?? candidates.FirstOrDefault();
            }
            methods[(type, name, args)] = found;
            return found;
        }

        internal static object Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name, arg);
            if (m == null) return null;
            object result;
            try { result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e)
            {
                Log($"error: {e.InnerException.GetType().Name} in {c.GetType().Name}.{name}: {e.InnerException.Message}");
                return null;
            }
            if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            return result;
        }

        // Sends a message to every behaviour of an object, as a collision or trigger does; there is no
        // contact where either side's colliders are all switched off.
        public static void Notify(GameObject go, string message, object arg)
        {
            GameObject other = arg is Collision hit ? hit.gameObject : (arg as Component)?.gameObject;
            if (CollidersOff(go) || other != null && CollidersOff(other)) return;
            // In this stub only enabled behaviours receive the message, unlike Unity, which also
            // sends collision and trigger messages to disabled behaviours so that they can switch
            // themselves on in response.
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) if (Runs(b)) Call(b, message, arg);
        }

        static bool CollidersOff(GameObject go) => go.components.OfType<Collider>().Any() && go.components.OfType<Collider>().All(c => !c.enabled);

        static void Awake(GameObject go, bool children)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken || b.destroyed || !go.activeInHierarchy) continue;
                b.awoken = true;
                // No OnEnable follows this Awake, here or in Added, unlike Unity, which calls
                // OnEnable right after Awake on an enabled behaviour and OnDisable when it is
                // switched off.
                Call(b, "Awake");
            }
            foreach (AudioSource a in go.components.OfType<AudioSource>()) if (a.playOnAwake && a.enabled && go.activeInHierarchy) a.Play();
            if (children) foreach (Transform t in go.transform.children.ToList()) Awake(t.gameObject, true);
        }

        internal static void Added(Component c)
        {
            if (!loading && c is MonoBehaviour b && c.gameObject.inScene && c.gameObject.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            else if (!loading && c is AudioSource a && a.playOnAwake && c.gameObject.inScene) a.Play();
        }

        internal static void Activated(GameObject go) { if (!loading && go.inScene) Awake(go, true); }

        internal static void Deactivated(GameObject go)
        {
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true)) b.StopAllCoroutines();
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, methodName = name };
            c.stack.Push(routine);
            owner.routines.Add(c);
            Step(c);
            if (!c.done) routines.Add(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            if (c.waitFor is Coroutine other && !other.done) return;
            if (Time.time + 1e-5f < c.resumeAt) return;
            Step(c);
        }

        static void Step(Coroutine c)
        {
            c.waitFor = null;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Log($"error: {e.GetType().Name} in coroutine of {c.owner.GetType().Name}: {e.Message}");
                    c.done = true;
                    return;
                }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                // In this stub only a Coroutine or a WaitForSeconds gets its own wait. Any other
                // yielded value resumes on the next frame's coroutine pass, unlike Unity's
                // WaitForFixedUpdate or WaitForEndOfFrame, which resume at their own points in the
                // frame.
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                else c.waitFor = y;
                return;
            }
            c.done = true;
            c.owner.routines.Remove(c);
        }

        internal static void DestroyLater(Object obj, float t) => doomed.Add((obj, Time.time + t));

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            // In this stub, passing a Transform takes its whole game object with it, unlike Unity,
            // which refuses to destroy a Transform and logs an error instead.
            if (obj is GameObject go)
            {
                go.destroyed = true;
                foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
                foreach (Component c in go.components.ToList()) if (!(c is Transform)) Kill(c);
                go.transform.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform t) Kill(t.gameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken) Call(b, "OnDestroy");
                    b.StopAllCoroutines();
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original is null ? null : (Object)memberwise.Invoke(original, null);
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            // In this stub the root copy is always made active, unlike Unity, whose Instantiate
            // keeps the original's active state, so an inactive original gives an inactive copy;
            // children here keep their own flags from CloneTree.
            copy.activeSelfFlag = true;
            copy.transform.position = position ?? src.transform.position;
            copy.transform.rotation = rotation ?? src.transform.rotation;
            foreach (Object o in map.Values) if (o is Component c) Remap(c, map);
            foreach (Object o in map.Values) if (o is Component c) c.AfterClone();
            if (copy.inScene && !loading && copy.activeInHierarchy) Awake(copy, true);
            return original is Component comp ? map[comp] : copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
            map[src] = copy;
            map[src.transform] = copy.transform;
            copy.transform.localPosition = src.transform.localPosition;
            copy.transform.localRotation = src.transform.localRotation;
            copy.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var cc = (Component)memberwise.Invoke(c, null);
                cc.gameObject = copy;
                if (cc is MonoBehaviour mb)
                {
                    mb.awoken = mb.started = false;
                    mb.routines = new List<Coroutine>();
                }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                GameObject cc = CloneTree(child.gameObject, map);
                Vector3 lp = cc.transform.localPosition; Quaternion lr = cc.transform.localRotation;
                cc.transform.parent = copy.transform;
                cc.transform.localPosition = lp; cc.transform.localRotation = lr;
            }
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) na.SetValue(m, i);
                        f.SetValue(c, na);
                    }
                }
            }
        }
    }
}
