// A plain stand-in for the Unity engine, which no registry serves: not Unity itself. It holds only the
// members that src/ uses, plus the least engine work that lets the scripts run: the frame loop, a
// trivial 2D physics step with trigger messages, coroutines and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy(original.name + "(Clone)", null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return original.Copy(original.name + "(Clone)", parent);
        }

        public static void Destroy(Object obj)
        {
            Engine.destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// A new object's tag is null here. Unity gives an untagged object the tag "Untagged".
        /// </summary>
        public string tag;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        // A new GameObject is a live scene object; the host takes prefabs out of the scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>()
                .Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        internal GameObject Copy(string copyName, Transform parent)
        {
            var copy = new GameObject(copyName) { tag = tag };
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            copy.transform.parent = parent;
            foreach (var component in components.Skip(1))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Copy(child.gameObject.name, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            // MemberwiseClone also copies started, so a copy of a script that has already started
            // never gets Start here. Unity calls Start on each instantiated script.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(routine);
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation.eulerAngles = value;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Every position here is a world position, and a child doesn't move with its
                // parent. In Unity, a child follows its parent's transform.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal List<GameObject> touching = new List<GameObject>();
    }

    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collider : Component
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
    }

    public class Sprite : Object
    {
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        /// <summary>
        /// Angles are kept exactly as set. Unity's eulerAngles reads back wrapped into 0 to 360.
        /// </summary>
        public Vector3 eulerAngles;
    }

    public struct Color
    {
        readonly string name;

        Color(string name)
        {
            this.name = name;
        }

        public static Color cyan => new Color("cyan");
        public static Color yellow => new Color("yellow");

        /// <summary>
        /// A default Color prints as white here. Unity's default Color is zero in all four
        /// channels.
        /// </summary>
        public override string ToString() => name ?? "white";
    }

    public static class Input
    {
        // The key the host presses for one frame: "w", "a", "s", "d" or "space".
        public static string key;

        public static float GetAxisRaw(string axisName)
        {
            if (axisName == "Horizontal")
            {
                return key == "d" ? 1 : key == "a" ? -1 : 0;
            }
            return key == "w" ? 1 : key == "s" ? -1 : 0;
        }

        public static bool GetKeyDown(string name)
        {
            return key == name;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("DEVICE_ID") ?? Environment.MachineName;
    }

    public static class Application
    {
        public static bool quit;

        public static void Quit()
        {
            quit = true;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // The frame loop that the host drives, one frame of 0.02 s a call.
    public static class Engine
    {
        const float frameTime = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        static readonly List<(IEnumerator routine, int frame)> coroutines = new List<(IEnumerator, int)>();
        static int frame;

        public static List<MonoBehaviour> scripts => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // Runs one frame; says whether a scene was loaded at its end.
        public static bool Frame()
        {
            frame++;
            List<MonoBehaviour> waiting;
            while ((waiting = scripts.FindAll(script => !script.started)).Count > 0)
            {
                foreach (var script in waiting)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            var running = scripts;
            // FixedUpdate and Update each run once per 0.02 s frame here. Unity runs FixedUpdate
            // on the fixed step and Update once per rendered frame, on separate clocks.
            foreach (var script in running)
            {
                Send(script, "FixedUpdate");
            }
            foreach (var body in objects.ToList())
            {
                var rigidbody = body.GetComponent<Rigidbody2D>();
                if (rigidbody == null)
                {
                    continue;
                }
                var p = body.transform.position;
                body.transform.position = new Vector3(p.x + rigidbody.velocity.x * frameTime, p.y + rigidbody.velocity.y * frameTime, p.z);
                var touching = objects.Where(other => other != body && Overlap(body, other)).ToList();
                foreach (var other in touching.Except(rigidbody.touching))
                {
                    // Only the moving body's scripts get trigger messages here. In Unity, the
                    // other collider's scripts get them too.
                    foreach (var script in body.components.OfType<MonoBehaviour>().ToList())
                    {
                        Send(script, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
                        if (body.GetComponent<Collider>() != null && other.GetComponent<Collider>() != null)
                        {
                            Send(script, "OnTriggerEnter", other.GetComponent<Collider>());
                        }
                    }
                }
                rigidbody.touching = touching;
            }
            foreach (var script in running)
            {
                Send(script, "Update");
            }
            foreach (var coroutine in coroutines.Where(c => c.frame <= frame).ToList())
            {
                coroutines.Remove(coroutine);
                Run(coroutine.routine);
            }
            foreach (var obj in destroyed)
            {
                if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                }
                else if (obj is GameObject gameObject)
                {
                    gameObject.transform.parent = null;
                    Remove(gameObject);
                }
            }
            destroyed.Clear();
            var scene = SceneManager.requested;
            if (scene == null)
            {
                return false;
            }
            SceneManager.requested = null;
            objects.Clear();
            coroutines.Clear();
            SceneManager.activeScene = scene;
            SceneManager.scenes[scene]();
            return true;
        }

        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                var seconds = (routine.Current as WaitForSeconds)?.seconds ?? 0;
                coroutines.Add((routine, frame + Math.Max(1, Frames(seconds))));
            }
        }

        // Takes an object and its children out of the scene.
        public static void Remove(GameObject gameObject)
        {
            foreach (var part in gameObject.GetComponentsInChildren<Transform>())
            {
                objects.Remove(part.gameObject);
            }
        }

        // How many frames make that much game time.
        public static int Frames(float seconds)
        {
            return (int)Math.Ceiling(seconds / frameTime - 0.001);
        }

        // Calls an engine message or a button: a method found by name, as Unity does; an exception is logged.
        public static void Send(MonoBehaviour script, string method, params object[] args)
        {
            var found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                found?.Invoke(script, found.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        static bool Overlap(GameObject a, GameObject b)
        {
            var boxA = a.GetComponent<Collider2D>();
            var boxB = b.GetComponent<Collider2D>();
            if (boxA == null || boxB == null)
            {
                return false;
            }
            var pa = a.transform.position;
            var pb = b.transform.position;
            return Math.Abs(pa.x - pb.x) < (boxA.size.x + boxB.size.x) / 2 && Math.Abs(pa.y - pb.y) < (boxA.size.y + boxB.size.y) / 2;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scenes the host registers, each built in code, and the one that is shown.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string activeScene;
        internal static string requested;

        public static void LoadScene(string sceneName)
        {
            requested = sceneName;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class InputField : Component
    {
        public string text;
    }

    public class Dropdown : Component
    {
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int selected;

        public int value
        {
            get => selected;
            set
            {
                selected = Math.Clamp(value, 0, Math.Max(0, options.Count - 1));
                // Listeners run on every set, even an unchanged value. Unity's Dropdown skips them
                // when the value stays the same.
                onValueChanged.Invoke(selected);
            }
        }

        public class OptionData
        {
            public string text;
        }

        public class DropdownEvent
        {
            Action<int> listeners;

            public void AddListener(Action<int> call)
            {
                listeners += call;
            }

            internal void Invoke(int value)
            {
                listeners?.Invoke(value);
            }
        }
    }
}
