// Stand-in for Unity's engine services (part of the Unity host): time, log, gizmos, touch input,
// camera, raycasts against box colliders, renderer colour, scene loading, PlayerPrefs kept in a
// text file, and audio that only prints what it would play.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float fixedTime;

        /// <summary>
        /// Each frame counts as exactly 1/30 second here; Unity measures the real time since the
        /// last frame.
        /// </summary>
        public static float deltaTime
        {
            get { return 1f / 30; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Console.WriteLine("line " + from + " " + to);
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static Touch touch;
        static int count;
        static bool down;
        static bool up;

        public static Vector3 mousePosition;

        public static int touchCount
        {
            get { return count; }
        }

        /// <summary>
        /// The index is ignored and the one touch the host set comes back, where Unity returns the
        /// touch at that index.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            return touch;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return up;
        }

        internal static void Set(TouchPhase phase, float x, float y)
        {
            touch.phase = phase;
            touch.position = new Vector2(x, y);
            count = 1;
            down = phase == TouchPhase.Began;
            up = phase == TouchPhase.Ended;
            mousePosition = new Vector3(x, y, 0);
        }

        internal static void Clear()
        {
            count = 0;
            down = false;
            up = false;
        }
    }

    public class Camera : Component
    {
        public int pixelWidth
        {
            get { return Player.ScreenWidth; }
        }

        public int pixelHeight
        {
            get { return Player.ScreenHeight; }
        }

        /// <summary>
        /// A fixed mapping, the screen point minus half the screen with z kept, whatever the
        /// camera's position or projection; Unity maps through the camera's transform and
        /// projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x - pixelWidth / 2f, position.y - pixelHeight / 2f, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(position));
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>
        /// Only the ray's origin is tested against each box's x-y extent, ignoring direction and
        /// distance, and the lowest z wins; Unity casts along the ray up to distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            foreach (GameObject go in Player.Active())
            {
                BoxCollider box = (BoxCollider)go.GetComponent(typeof(BoxCollider));
                if (box == null || (layerMask & (1 << go.layer)) == 0)
                    continue;
                Vector3 p = go.transform.position;
                Vector3 s = go.transform.localScale;
                if (Math.Abs(ray.origin.x - p.x) > box.size.x * Math.Abs(s.x) / 2 || Math.Abs(ray.origin.y - p.y) > box.size.y * Math.Abs(s.y) / 2)
                    continue;
                if (hitInfo.transform == null || p.z < hitInfo.transform.position.z)
                    hitInfo.transform = go.transform;
            }
            return hitInfo.transform != null;
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        readonly Material[] shared = { new Material() };

        /// <summary>
        /// The same array comes back on each call; Unity returns a new copy of the array.
        /// </summary>
        public Material[] materials
        {
            get { return shared; }
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            Player.sceneToLoad = name;
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("FLOW_PREFS") ?? "playerprefs.txt"; }
        }

        static Dictionary<string, int> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0)
                            values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                    }
                }
            }
            return values;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
            Console.WriteLine("play " + clip.name);
        }

        public void Stop()
        {
            playing = false;
            Console.WriteLine("stop " + clip.name);
        }
    }
}
