// Stand-in for the Unity player loop (part of the Unity host): holds the scene's objects, runs
// Awake/Start/Update/OnDestroy, destroys at the end of a frame and loads scenes through the scene
// builder that the host gives. Its state is static, as Unity's is.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool building;
        internal static string sceneToLoad;

        public static Action<string> SceneBuilder;
        public static string SceneName;
        public static int ScreenWidth = 480;
        public static int ScreenHeight = 854;

        // Clears the engine: no objects, time 0, no input, prefs read again, screen 480x854.
        public static void Reset()
        {
            objects.Clear();
            toDestroy.Clear();
            sceneToLoad = null;
            SceneName = null;
            ScreenWidth = 480;
            ScreenHeight = 854;
            Time.fixedTime = 0;
            Input.Clear();
            PlayerPrefs.values = null;
        }

        // Builds the named scene; Awake waits for the next frame, as for a scene Unity loads.
        public static void LoadScene(string name)
        {
            Console.WriteLine("scene " + name);
            SceneName = name;
            building = true;
            try
            {
                SceneBuilder(name);
            }
            finally
            {
                building = false;
            }
        }

        // Takes a host-built object and its children out of the scene: a prefab to instantiate.
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            go.inScene = false;
            foreach (Transform child in go.transform.children)
                Prefab(child.gameObject);
            return go;
        }

        // The touch (and the mouse it moves) that the next frame sees.
        public static void Touch(TouchPhase phase, float x, float y)
        {
            Input.Set(phase, x, y);
        }

        public static void Frame()
        {
            foreach (MonoBehaviour b in Behaviours())
                Awaken(b);
            List<MonoBehaviour> starting;
            while ((starting = Behaviours().FindAll(b => b.awoken && !b.started)).Count > 0)
            {
                foreach (MonoBehaviour b in starting)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Only Awake, Start, Update and OnDestroy run in a frame; FixedUpdate and LateUpdate,
            // which Unity also calls, are never called here.
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy && !toDestroy.Contains(b))
                    Call(b, "Update");
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                Remove(obj);
            }
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                foreach (GameObject go in objects.ToArray())
                    if (go.transform.parent == null && !go.kept)
                        Remove(go);
                LoadScene(name);
            }
            // fixedTime grows by the frame's 1/30 second, where Unity advances it in steps of
            // fixedDeltaTime as FixedUpdate runs.
            Time.fixedTime += Time.deltaTime;
            // A touch lasts one frame: the next frame sees none unless the host sets another,
            // while Unity keeps reporting a held finger as Stationary.
            Input.Clear();
            AndroidJNI.EndFrame();
        }

        // Runs OnDrawGizmos on the scene's behaviours, as the editor does; Gizmos.DrawLine prints.
        public static void DrawGizmos()
        {
            foreach (MonoBehaviour b in Behaviours())
                Call(b, "OnDrawGizmos");
        }

        internal static List<GameObject> Active()
        {
            return objects.FindAll(go => go.activeInHierarchy);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Active())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour)
                        list.Add((MonoBehaviour)c);
            return list;
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.awoken || building || !b.gameObject.inScene || !b.gameObject.activeInHierarchy)
                return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void Call(Component c, string name)
        {
            Type type = c.GetType();
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null)
                return;
            try
            {
                // The return value is dropped, so a Start written as an IEnumerator does not run,
                // where Unity runs it as a coroutine.
                m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static GameObject Clone(GameObject original)
        {
            GameObject clone = Copy(original, null);
            clone.name = original.name + "(Clone)";
            AwakenTree(clone);
            return clone;
        }

        static void AwakenTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Awaken(c);
            foreach (Transform child in go.transform.children.ToArray())
                AwakenTree(child.gameObject);
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject go = new GameObject(original.name);
            go.tag = original.tag;
            go.layer = original.layer;
            go.active = original.active;
            go.transform.localScale = original.transform.localScale;
            if (parent != null)
            {
                go.transform.parent = parent;
            }
            go.transform.localPosition = original.transform.localPosition;
            foreach (Component c in original.components)
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                // Only public fields are copied, and a List gets a new list of the same items;
                // Unity also copies serialized private fields and redirects references into the
                // prefab to the matching parts of the clone.
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object value = f.GetValue(c);
                    if (value != null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                        value = Activator.CreateInstance(f.FieldType, value);
                    f.SetValue(copy, value);
                }
                go.components.Add(copy);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, go.transform);
            return go;
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj))
                toDestroy.Add(obj);
        }

        static void Remove(Object obj)
        {
            if (obj == null)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                Call(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
                Remove(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                Call(c, "OnDestroy");
                c.destroyed = true;
            }
            go.transform.parent = null;
            objects.Remove(go);
            go.destroyed = true;
        }
    }
}
