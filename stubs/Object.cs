// A plain stand-in for the Unity engine: objects, components and the transform hierarchy.
// Frame.cs runs them; nothing here is Unity's own code.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return (object)a == (object)b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies the object with its children and the serialized fields of its components (public
        /// or [SerializeField]); references into the copied hierarchy point at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                for (System.Type type = pair.Key.GetType(); type != typeof(Component) && type != typeof(GameObject); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        {
                            object value = field.GetValue(pair.Key);
                            if (value is Object reference && copies.ContainsKey(reference))
                            {
                                value = copies[reference];
                            }
                            // Non-Object values such as lists are shared by reference with the
                            // copy, unlike Unity, where a serialized list gets its own copy in the
                            // clone.
                            field.SetValue(pair.Value, value);
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            // The rotation argument is ignored here, unlike Unity, which applies it to the clone.
            copy.transform.position = position;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.activeSelf = false;
            copy.tag = original.tag;
            copy.layer = original.layer;
            copies[original] = copy;
            foreach (Component component in original.components)
            {
                copies[component] = component is Transform && !(component is RectTransform) ? copy.transform : copy.Add(component.GetType());
            }
            copy.transform.SetParent(parent);
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, copy.transform, copies).activeSelf = child.gameObject.activeSelf;
            }
            return copy;
        }

        /// <summary>
        /// Destroys a GameObject at the end of the frame, or after t seconds of game time.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // Casts to GameObject, so destroying a component throws InvalidCastException here,
            // unlike Unity, which removes just that component.
            Frame.doomed.Add(((GameObject)obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            Add(typeof(Transform));
            Frame.objects.Add(this);
        }

        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            Frame.Changed(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// This object first, then its children depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            // Inactive children are searched too, unlike Unity's default, which skips inactive
            // objects.
            foreach (Transform child in transform)
            {
                if (found != null)
                {
                    return found;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Add(typeof(T));
        }

        /// <summary>
        /// A Transform (a RectTransform) takes the place of the object's Transform.
        /// </summary>
        internal Component Add(System.Type type)
        {
            Component component = (Component)System.Activator.CreateInstance(type);
            component.owner = this;
            if (component is Transform rect)
            {
                if (transform != null)
                {
                    rect.localPosition = transform.localPosition;
                    components.Remove(transform);
                }
                transform = rect;
                components.Insert(0, rect);
                return rect;
            }
            components.Add(component);
            if (activeInHierarchy)
            {
                Frame.Wake(component);
            }
            return component;
        }

        /// <summary>
        /// The first active object with this tag, or null.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            foreach (GameObject go in Frame.objects)
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    /// <summary>
    /// Frame sends the messages (Awake, OnEnable, Start, FixedUpdate, Update, ...) to the script's
    /// own methods by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine that StopCoroutine can
        /// take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Frame.Resume(this, routine);
        }
    }

    /// <summary>
    /// Position in the world is the parent's plus the local one; rotation and scale are kept but
    /// don't reach the children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Keeps the position in the world.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            position = world;
            Frame.Changed(gameObject, was);
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles = eulerAngles + eulers;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
