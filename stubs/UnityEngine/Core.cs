// Stand-in for Unity's object model: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model: objects that read as null once destroyed, game objects that
    /// hold components, behaviours that can be switched off, coroutine records, and a hierarchy of
    /// transforms with local position, rotation and scale.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the bare name here, while Unity adds the type in brackets after it, as in
        /// "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.DestroyLater(obj, t); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool inScene;
        internal bool keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            inScene = !Engine.makingPrefab;
            if (inScene) Engine.objects.Add(this);
        }

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (!was && activeInHierarchy) Engine.Activated(this);
            if (was && !activeInHierarchy) Engine.Deactivated(this);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/');
                GameObject root = Engine.objects.FirstOrDefault(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy);
                Transform t = root?.transform;
                for (int i = 1; t != null && i < parts.Length; i++) t = t.FindChild(parts[i]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => !g.destroyed && g.tag == tag && g.activeInHierarchy);

        public T GetComponent<T>() where T : Component => (T)components.FirstOrDefault(c => c is T && !c.destroyed);
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().Where(c => !c.destroyed).ToArray();
        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) list.AddRange(components.OfType<T>().Where(c => !c.destroyed));
            foreach (Transform child in transform.children.ToList()) list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in components.ToList())
            {
                if (c.destroyed || c is Behaviour b && !b.enabled || Engine.FindMethod(c.GetType(), methodName, value) == null) continue;
                found = true;
                // As in Unity, a receiver's exception is logged and the sender goes on.
                Engine.Call(c, methodName, value);
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver on {name}");
        }

    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        // Copies the parts of a component that a plain field copy would share with its original.
        internal virtual void AfterClone() { }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set { if (enabledFlag == value) return; enabledFlag = value; if (value && gameObject != null && gameObject.activeInHierarchy) Engine.Added(this); }
        }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string methodName;
        internal object waitFor;
        internal float resumeAt;
        internal bool done;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartRoutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in routines.Where(r => r.methodName == methodName)) c.done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in routines) c.done = true; }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentT;
            // Keeps the world position and rotation but leaves localScale as it is, so the world
            // scale changes with the new parent; Unity's parent setter keeps the world scale as
            // well.
            set
            {
                Vector3 p = position; Quaternion r = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                parentT?.children.Add(this);
                position = p; rotation = r;
            }
        }

        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>
        /// Private in this stub, unlike Unity's public lossyScale, so scripts cannot read it here.
        /// </summary>
        Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : parentT.rotation.Inverse() * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = rotation.Inverse() * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 v) => Translate(v, Space.Self);
        public void Translate(Vector3 v, Space space) => position += space == Space.Self ? rotation * v : v;

        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(Vector3 euler, Space space)
        {
            if (space == Space.Self) localRotation = localRotation * Quaternion.Euler(euler);
            else rotation = Quaternion.Euler(euler) * rotation;
        }


        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == part);
            }
            return t;
        }
    }
}
