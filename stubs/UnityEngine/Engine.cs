// A stand-in for the Unity engine, not Unity itself: the frame loop, coroutines, the physics of
// spheres, input, time and scene loading. Host is the host side that the example and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float resumeAt;
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => g.live);
        }

        /// <summary>Destroys every object of the current scene and builds the one registered under name.</summary>
        public static void Load(string name)
        {
            objects.ForEach(g => g.destroyed = true);
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            SceneManager.requested = null;
            SceneManager.scenes[name]();
        }

        /// <summary>Plays one frame.</summary>
        public static void Frame(float deltaTime = 1 / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            List<MonoBehaviour> scripts = Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in scripts.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            scripts.ForEach(b => Send(b, "Update"));
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.gameObject.gone)
                {
                    routines.Remove(r);
                }
                else if (r.frame < Time.frameCount && Time.time >= r.resumeAt)
                {
                    routines.Remove(r);
                    Step(r);
                }
            }
            // Physics runs once per frame here, after Update and the coroutines and before
            // LateUpdate. Unity instead steps physics in its fixed-timestep loop before Update.
            Physics();
            scripts.ForEach(b => Send(b, "LateUpdate"));

            foreach (Object o in doomed)
            {
                if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                }
                else if (o is GameObject g)
                {
                    g.transform.parent?.children.Remove(g.transform);
                }
            }
            doomed.Clear();
            objects.RemoveAll(g => g.gone);
            if (SceneManager.requested != null)
            {
                Load(SceneManager.requested);
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
            return new Coroutine();
        }

        internal static void Stop(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }

        // Runs the body up to its next yield, and has it wait a frame or the seconds it asks for.
        static void Step(Routine r)
        {
            if (r.body.MoveNext())
            {
                r.frame = Time.frameCount;
                r.resumeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
                routines.Add(r);
            }
        }

        static void Physics()
        {
            foreach (GameObject g in Live())
            {
                Rigidbody body = g.GetComponent<Rigidbody>();
                if (body != null)
                {
                    g.transform.position = g.transform.position + body.velocity * Time.deltaTime;
                }
            }
            List<Collider> colliders = Live().SelectMany(g => g.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null
                        || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                    {
                        continue;
                    }
                    bool enter = !touching.Contains((a, b));
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (enter)
                        {
                            Send(a, b, "OnTriggerEnter");
                        }
                        Send(a, b, "OnTriggerStay");
                    }
                    else if (enter)
                    {
                        // Solid colliders only get OnCollisionEnter here: they pass through each
                        // other with their velocities untouched, and no OnCollisionStay or
                        // OnCollisionExit is sent. Unity resolves the contact and sends both.
                        Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && colliders.Contains(a) && colliders.Contains(b))
                {
                    Send(a, b, "OnTriggerExit");
                }
            }
            touching = now;
        }

        static void Send(Collider a, Collider b, string message)
        {
            Send(a.gameObject, message, b);
            Send(b.gameObject, message, a);
        }

        static void Send(GameObject g, string message, object argument)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(b, message, argument);
            }
        }

        // Calls the script's method of that name, private ones included, as Unity's messages do.
        static void Send(MonoBehaviour b, string message, params object[] arguments)
        {
            MethodInfo method = b.GetType().GetMethod(message, Object.AnyInstance);
            if (method != null && b.gameObject.live)
            {
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1 / 60f;
        public static int frameCount { get; internal set; }
        internal static float time;
    }

    public enum Space
    {
        World
    }

    public enum KeyCode
    {
        /// <summary>
        /// These members number from 0 in this stub, so casts to int differ from Unity, where
        /// Backspace is 8 and Space is 32.
        /// </summary>
        Backspace,
        Space,
        LeftShift,
        B,
        C,
        N,
        V,
        X,
        Y,
        Z
    }

    public static class Input
    {
        // Each held key, with the frame in which it went down.
        static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return held.ContainsKey(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.TryGetValue(key, out int frame) && frame == Time.frameCount;
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        /// <summary>Host side: the key goes down in the next frame and stays held until released.</summary>
        public static void Press(KeyCode key)
        {
            held.TryAdd(key, Time.frameCount + 1);
        }

        /// <summary>Host side.</summary>
        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        /// <summary>Host side.</summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // This stub writes to standard error; Unity sends the message to its console and log.
            Console.Error.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string requested;

        /// <summary>Host side: the builder that makes the scene's objects.</summary>
        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            requested = sceneName;
        }
    }
}
