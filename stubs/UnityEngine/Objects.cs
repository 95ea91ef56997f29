// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour): only the members the game's scripts call, with the Unity behaviour they rely on.
// No scene files exist, so a lookup by name makes the child a scene would hold (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            Engine.Keep(go.transform.root.gameObject);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.LiveComponents().OfType<T>().FirstOrDefault(c => (c as Component).gameObject.activeInHierarchy);
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        /// <summary>Placeholder clips last one second.</summary>
        public float length = 1f;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Both bounds are discarded in this stub, unlike Unity, whose RangeAttribute keeps them in
        /// public min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            // New objects get a RectTransform here, whereas Unity gives a plain GameObject an
            // ordinary Transform.
            AddComponent(typeof(RectTransform));
            Engine.AddRoot(this);
        }

        public string tag { get; set; }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            Component found = components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
            // When nothing matches and Engine.IsEngineComponent accepts the type, this stub adds a
            // new component and returns it, while Unity returns null.
            return found == null && Engine.IsEngineComponent(type) ? AddComponent(type) : found;
        }

        /// <summary>Self first, then the active children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponentsInChildren<T>().FirstOrDefault();
            return found != null ? found : GetComponent<T>();
        }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        /// <summary>Calls the named method (private too) on every script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
                Engine.Send(script, methodName, value);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Walk(this).SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && !child.destroyed)
                    foreach (GameObject g in Walk(child.gameObject))
                        yield return g;
        }

        public static GameObject Find(string name)
        {
            // Only whole names are compared here, so a '/' path finds nothing unless an object's
            // name holds that text, unlike Unity, which walks the hierarchy for such a path.
            return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any tag string is accepted in this stub, while Unity throws for a tag that is not
            // defined.
            return Engine.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 eulerAngles { get; set; }

        public Vector3 position
        {
            // World position is the plain sum of local positions up the chain; unlike Unity,
            // parent rotation and scale are ignored.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// localPosition is kept as it is, so the world position moves with the new parent, while
        /// Unity's SetParent with one argument keeps the world position.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                Engine.RemoveRoot(gameObject);
            parentTransform = p;
            if (p != null)
                p.children.Add(this);
            else
                Engine.AddRoot(gameObject);
        }

        /// <summary>
        /// The child of that name (a path with '/' goes deeper); when there is none, an empty active
        /// one is made, standing for the object the missing scene would hold.
        /// </summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform child = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (child == null)
                {
                    child = new GameObject(part).transform;
                    child.SetParent(t);
                }
                t = child;
            }
            return t;
        }

        public Transform FindChild(string n) { return Find(n); }
    }

    public class RectTransform : Transform { }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
