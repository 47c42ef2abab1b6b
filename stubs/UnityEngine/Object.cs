// Stand-in for the Unity engine (a host program that is not rebuilt here): Object, GameObject,
// Component, Transform and MonoBehaviour with the members the game's scripts call. The frame loop
// that runs them is Player.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Accepts only GameObjects, throwing InvalidCastException for anything else, whereas
        /// Unity's Instantiate also clones components and other objects.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return Player.Clone((GameObject)original);
        }

        public static void DestroyObject(Object obj)
        {
            Player.Destroy(obj);
        }

        public static void Destroy(Object obj)
        {
            Player.Destroy(obj);
        }

        /// <summary>
        /// Throws InvalidCastException for a component, which Unity accepts by keeping its whole
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            ((GameObject)obj).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        internal bool kept;
        bool activeSelf = true;

        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Player.objects.Add(this);
        }

        public bool active
        {
            get { return activeSelf; }
            set { activeSelf = value; }
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Renderer renderer
        {
            get { return (Renderer)GetComponent(typeof(Renderer)); }
        }

        public Camera camera
        {
            get { return (Camera)GetComponent(typeof(Camera)); }
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(need.type) == null)
                    AddComponent(need.type);
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Player.Awaken(c);
            return c;
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                Player.Call(c, methodName);
        }

        /// <summary>
        /// Plain name match only; Unity also reads a name containing "/" as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Player.Active())
                if (go.name == name)
                    return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// An unknown tag gives an empty array here; Unity throws UnityException for a tag not
        /// defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Player.Active().FindAll(go => go.tag == tag).ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Renderer renderer
        {
            get { return gameObject.renderer; }
        }

        public Camera camera
        {
            get { return gameObject.camera; }
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        Transform parentTransform;

        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        /// <summary>
        /// World position is the parent's plus the local offset, ignoring the parent's scale and
        /// rotation, which Unity applies.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = world;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public int GetChildCount()
        {
            return children.Count;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string name)
        {
            return children.Find(t => t.gameObject.name == name);
        }

        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }
    }
}
