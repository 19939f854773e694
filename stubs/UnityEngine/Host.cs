// Stand-in for the Unity engine's player loop, scene loading and coroutines. Host is the side of
// the program that embeds the engine, not Unity's: it registers the scene builders, runs frames and
// quits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static List<Component> building;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static string pendingScene;
        internal static double time;
        internal static int frame;

        /// <summary>
        /// The name of the loaded scene.
        /// </summary>
        public static string scene { get; private set; }

        /// <summary>
        /// SceneManager.LoadScene(name) destroys every root not kept and calls build.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        /// <summary>
        /// Takes a built object out of every scene, as a prefab: not found, not shown and not
        /// destroyed by loads.
        /// </summary>
        public static void Prefab(GameObject go)
        {
            roots.Remove(go);
        }

        /// <summary>
        /// Runs frames of Time.deltaTime for that much game time.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.deltaTime - 0.001);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Sends OnApplicationQuit, raises Application.quitting, saves PlayerPrefs and destroys
        /// every object, as the program ends.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Send(behaviour, "OnApplicationQuit");
            }
            Application.Quitting();
            PlayerPrefs.Unload();
            foreach (GameObject root in roots.ToArray())
            {
                Kill(root);
            }
            routines.Clear();
            doomed.Clear();
            pendingScene = null;
        }

        static void Frame()
        {
            time += Time.deltaTime;
            frame++;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.hasStarted && behaviour)
                {
                    behaviour.hasStarted = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.hasStarted && behaviour)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Coroutine routine in routines.ToArray())
            {
                // A routine here ends only when its owner is destroyed; Unity also stops every
                // coroutine on an object that is deactivated.
                if (!routine.owner)
                {
                    routines.Remove(routine);
                }
                else if (frame >= routine.resumeFrame && time + 0.0001 >= routine.resumeTime)
                {
                    Step(routine);
                }
            }
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                Kill(o);
            }
        }

        static void Load(string name)
        {
            pendingScene = null;
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.kept)
                {
                    Kill(root);
                }
            }
            scene = name;
            building = new List<Component>();
            // An unregistered name throws KeyNotFoundException here, while Unity logs an error
            // that the scene cannot be loaded.
            builders[name]();
            List<Component> built = building;
            building = null;
            // Every built component gets Awake here, even one on an inactive object such as a
            // hidden panel; Unity holds Awake back until the object is first activated.
            foreach (Component component in built)
            {
                Send(component, "Awake");
            }
        }

        static void Kill(Object o)
        {
            GameObject go = o as GameObject;
            if (o.destroyed)
            {
                return;
            }
            if (go != null)
            {
                go.transform.SetParent(null);
                roots.Remove(go);
                MarkDestroyed(go);
            }
            else
            {
                Component component = (Component)o;
                component.gameObject.components.Remove(component);
                o.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in go.transform)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>
        /// Called at once, except while a scene is being built: then when the build ends.
        /// </summary>
        internal static void Awake(Component component)
        {
            if (building != null)
            {
                building.Add(component);
            }
            else
            {
                Send(component, "Awake");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Coroutine routine = new Coroutine(owner, body);
            routines.Add(routine);
            Step(routine);
            return routine;
        }

        static void Step(Coroutine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            // Any value other than WaitForSeconds resumes next frame here, including a yielded
            // Coroutine or IEnumerator, which Unity would wait on until it finishes.
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeFrame = frame + 1;
            routine.resumeTime = time + (wait != null ? wait.seconds : 0);
        }

        /// <summary>
        /// Every object active in the hierarchy of the scene, depth first.
        /// </summary>
        public static IEnumerable<GameObject> Walk()
        {
            Stack<GameObject> stack = new Stack<GameObject>();
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                stack.Push(roots[i]);
            }
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (!go.activeSelf || go.destroyed)
                {
                    continue;
                }
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                {
                    stack.Push(go.transform.children[i].gameObject);
                }
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in Walk())
            {
                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        result.Add(behaviour);
                    }
                }
            }
            return result;
        }

        static void Send(Component component, string message)
        {
            MethodInfo method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator body;
        internal int resumeFrame;
        internal double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator body)
        {
            this.owner = owner;
            this.body = body;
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

    /// <summary>
    /// Resumes next frame, like yield return null.
    /// </summary>
    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Fixed at a tenth of a second here, so Run(1) is ten frames; Unity measures each
            // frame's real duration.
            get { return 0.1f; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Acts at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.pendingScene = sceneName;
        }
    }
}
