// Stand-in for the Unity engine (UnityEngine.dll): objects, the hierarchy, components and the messages
// a behaviour gets (Awake, OnEnable, Start, Update, OnDisable), without a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        /// <summary>As in Unity, a destroyed object tests false.</summary>
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static T Instantiate<T>(T original) where T : Object {
            // Works only on a GameObject: a component passed here throws, while Unity copies that
            // component's whole object and returns the copy's component.
            return (T)(Object)((GameObject)(Object)original).Clone();
        }

        public static void Destroy(Object obj, float t = 0) {
            if (!obj) return;
            if (t > 0) { Engine.destroyLater.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); return; }
            // With no delay the object goes at once and gets no OnDestroy, whereas Unity sends
            // OnDestroy and removes the object at the end of the frame.
            var go = obj as GameObject;
            if (go != null) {
                if (go.activeInHierarchy) go.Sleep();
                go.transform.SetParent(null);
                Engine.roots.Remove(go);
                go.MarkDestroyed();
                return;
            }
            var c = (Component)obj;
            var b = c as MonoBehaviour;
            if (b != null && b.live) b.Disable();
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) {
            var go = target as GameObject ?? ((Component)target).gameObject;
            while (go.transform.parent) go = go.transform.parent.gameObject;
            go.keep = true;
        }

        /// <summary>
        /// Gives the name alone, while Unity's ToString also adds the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public int layer;
        public bool activeSelf { get; internal set; }
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject", params Type[] components) : this(name, true) {
            Engine.roots.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        GameObject(string name, bool active) {
            this.name = name;
            activeSelf = active;
            transform = new Transform { gameObject = this };
            this.components.Add(transform);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy {
            get { return activeSelf && !destroyed && (transform.parent == null ? !Engine.building : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (value == activeSelf) return;
            if (!value && activeInHierarchy) Sleep();
            activeSelf = value;
            if (value) Wake();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            var t = c as Transform;
            if (t != null) {
                // a RectTransform takes the place of the plain Transform, as in Unity
                var old = transform;
                t.localPosition = old.localPosition;
                t.parentTransform = old.parentTransform;
                t.children.AddRange(old.children);
                foreach (var ch in t.children) ch.parentTransform = t;
                if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = t;
                components[components.IndexOf(old)] = t;
                transform = t;
                return t;
            }
            components.Add(c);
            var b = c as MonoBehaviour;
            if (b != null && activeInHierarchy) b.Enable();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() {
            if (!activeInHierarchy) return default(T);
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var ch in transform.children) {
                var found = ch.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal T GetComponentInParent<T>() where T : Component {
            for (var t = transform; t != null; t = t.parentTransform) {
                var c = t.gameObject.GetComponent<T>();
                if (c) return c;
            }
            return null;
        }

        /// <summary>Awake (once) and OnEnable for every behaviour that is now active in the hierarchy.</summary>
        internal void Wake() {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                if (!b.live && !b.destroyed) b.Enable();
            foreach (var ch in transform.children.ToList()) ch.gameObject.Wake();
        }

        internal void Sleep() {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                if (b.live) b.Disable();
            foreach (var ch in transform.children.ToList())
                if (ch.gameObject.activeSelf) ch.gameObject.Sleep();
        }

        internal void MarkDestroyed() {
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            foreach (var ch in transform.children) ch.gameObject.MarkDestroyed();
        }

        /// <summary>Instantiate: copies the object, its children and components; fields of the game's
        /// components that point inside the original point inside the copy.</summary>
        internal GameObject Clone() {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(null, map);
            foreach (var pair in map) {
                if (!(pair.Value is Component)) continue;
                // Only fields declared in the game's own types are redirected into the copy,
                // whereas Unity redirects such references in every copied component.
                for (var type = pair.Value.GetType(); type.Assembly != typeof(Object).Assembly; type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        var o = f.GetValue(pair.Value) as Object;
                        Object inside;
                        if (o != null && map.TryGetValue(o, out inside)) f.SetValue(pair.Value, inside);
                    }
            }
            Engine.roots.Add(copy);
            copy.Wake();
            return copy;
        }

        GameObject CloneTree(Transform parent, Dictionary<Object, Object> map) {
            var go = new GameObject(name, activeSelf) { layer = layer };
            go.components.Clear();
            map[this] = go;
            foreach (var c in components) {
                var k = c.Copy();
                k.gameObject = go;
                go.components.Add(k);
                map[c] = k;
            }
            go.transform = (Transform)map[transform];
            go.transform.children = new List<Transform>();
            go.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(go.transform);
            foreach (var ch in transform.children) ch.gameObject.CloneTree(go.transform, map);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        /// <summary>
        /// Copies every field, unserialized ones too, and shares lists and arrays with the
        /// original; Unity's Instantiate copies only serialized fields and gives the copy lists and
        /// arrays of its own.
        /// </summary>
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// A plain field that no parent affects, whereas Unity's rotation is the world rotation,
        /// derived through the parents.
        /// </summary>
        public Quaternion rotation;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position {
            // Only adds positions, ignoring the parents' rotation and scale, both of which Unity
            // applies.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 lossyScale {
            get {
                var p = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        /// <summary>The object's x axis in the world: setting it turns the object about z.</summary>
        public Vector3 right {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.Euler(0, 0, (float)(Math.Atan2(value.y, value.x) * 180 / Math.PI)); }
        }

        /// <summary>Keeps the world position, as Unity does by default.</summary>
        public void SetParent(Transform newParent) {
            // Keeps only the world position, while Unity by default keeps the world rotation and
            // scale too.
            var world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.destroyed) Engine.roots.Add(gameObject);
            position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }

        public static void print(object message) { Debug.Log(message); }

        internal void Enable() {
            live = true;
            if (!awoken) { awoken = true; Engine.Send(this, "Awake"); }
            if (live) Engine.Send(this, "OnEnable");
        }

        internal void Disable() {
            live = false;
            foreach (var c in Engine.coroutines) if (c.owner == this) c.stopped = true;
            Engine.Send(this, "OnDisable");
        }

        internal override Component Copy() {
            var b = (MonoBehaviour)base.Copy();
            b.awoken = b.live = b.started = false;
            return b;
        }
    }

    public class ScriptableObject : Object { }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// The type is ignored, so nothing is added along with the component, whereas Unity adds the
    /// required component itself.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
}
