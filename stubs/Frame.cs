// A plain stand-in for the Unity engine: the player loop, time, input, scenes and the application.
// A host drives the game one frame at a time with Frame.Step.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Frame
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject, float)> doomed = new List<(GameObject, float)>();
        static List<(MonoBehaviour, IEnumerator, float)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static float fixedTimeLeft;

        /// <summary>
        /// One frame: Start where due, FixedUpdate and the physics once for each fixedDeltaTime of
        /// game time, the mouse messages, Update, the coroutines, then what was destroyed or loaded.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            fixedTimeLeft += Time.deltaTime;
            while (fixedTimeLeft >= Time.fixedDeltaTime - 0.0001f)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Run("FixedUpdate");
                Physics2D.Simulate();
            }
            Physics2D.MouseMessages();
            // Update is the last per-frame message this stub sends; Unity also sends LateUpdate to
            // every active script after Update, which never happens here.
            Run("Update");

            // A coroutine of a destroyed or inactive object stops.
            foreach ((MonoBehaviour, IEnumerator, float) routine in routines.ToArray())
            {
                if (!Alive(routine.Item1))
                {
                    routines.Remove(routine);
                }
                else if (Time.time >= routine.Item3 - 0.0001f)
                {
                    routines.Remove(routine);
                    Resume(routine.Item1, routine.Item2);
                }
            }

            foreach ((GameObject, float) doom in doomed.ToArray())
            {
                if (doom.Item2 <= Time.time + 0.0001f)
                {
                    doomed.Remove(doom);
                    Kill(doom.Item1);
                }
            }
            if (SceneManager.loading >= 0)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    Kill(go);
                }
                doomed.Clear();
                routines.Clear();
                SceneManager.Loaded();
            }
        }

        static void Run(string message)
        {
            foreach (MonoBehaviour script in Active<MonoBehaviour>())
            {
                if (!script.started && Alive(script))
                {
                    script.started = true;
                    Send(script, "Start");
                }
                if (Alive(script))
                {
                    Send(script, message);
                }
            }
        }

        static bool Alive(Component component)
        {
            return !component.destroyed && component.gameObject.activeInHierarchy;
        }

        internal static List<T> Active<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in objects)
            {
                foreach (Component component in go.components)
                {
                    if (component is T script && go.activeInHierarchy)
                    {
                        found.Add(script);
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Calls the script's method of that name, if it has one.
        /// </summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>
        /// Sends the message to every active script on the object.
        /// </summary>
        internal static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour && Alive(component))
                {
                    Send(component, message, args);
                }
            }
        }

        internal static void Changed(GameObject go, bool wasActive)
        {
            // Only a change from inactive to active does anything in this stub; Unity also sends
            // OnDisable to a script's object when it is deactivated, which is never sent here.
            if (!wasActive && go.activeInHierarchy)
            {
                foreach (Component component in go.components.ToArray())
                {
                    Wake(component);
                }
                foreach (Transform child in go.transform)
                {
                    Changed(child.gameObject, false);
                }
            }
        }

        /// <summary>
        /// Awake the first time the script is active, then OnEnable on each activation.
        /// </summary>
        internal static void Wake(Component component)
        {
            if (component is MonoBehaviour script && Alive(script))
            {
                if (!script.awoken)
                {
                    script.awoken = true;
                    Send(script, "Awake");
                }
                Send(script, "OnEnable");
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield; a WaitForSeconds holds it for that much game time.
        /// </summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                routines.Add((owner, routine, Time.time + (wait == null ? 0f : wait.seconds)));
            }
        }

        /// <summary>
        /// Destroying marks the object, its components and its children and drops them from the
        /// lists, but sends no message, unlike Unity, which sends OnDisable and OnDestroy to the
        /// destroyed object's scripts.
        /// </summary>
        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in go.transform)
            {
                Kill(child.gameObject);
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            objects.Remove(go);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        A, D, Space, Return, LeftArrow, RightArrow, Mouse0, Mouse1
    }

    /// <summary>
    /// The host presses and releases keys and moves the mouse; the scripts read them.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static void Press(KeyCode key)
        {
            held.Add(key);
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        internal static void NextFrame()
        {
            down = new HashSet<KeyCode>(held);
            down.ExceptWith(heldBefore);
            heldBefore = new HashSet<KeyCode>(held);
        }

        public static bool anyKey
        {
            get { return held.Count > 0; }
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        /// <summary>
        /// True only in the first frame the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            // The value jumps straight to -1, 0 or 1 here, while Unity's keyboard Horizontal axis
            // ramps toward its target over several frames. Any axis name but Horizontal gives 0 in
            // this stub, where Unity reads the axis set up in its Input Manager, such as Vertical.
            float value = 0f;
            if (axisName != "Horizontal")
            {
                return value;
            }
            if (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow))
            {
                value -= 1f;
            }
            if (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow))
            {
                value += 1f;
            }
            return value;
        }
    }

    /// <summary>
    /// There is no renderer: a screen point is the world point.
    /// </summary>
    public class Camera
    {
        public static Camera main = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public static class Application
    {
        public static string persistentDataPath = System.IO.Path.Combine(System.AppContext.BaseDirectory, "PersistentData");
        public static event System.Action quitting;

        /// <summary>
        /// In this stub Quit only raises quitting, and the program keeps running; Unity's Quit also
        /// shuts the player down.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    /// <summary>
    /// Drawing is the renderer's part: these do nothing.
    /// </summary>
    public static class Debug
    {
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspector : System.Attribute
    {
    }

    public class SerializeField : System.Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public enum LoadSceneMode
    {
        Single, Additive
    }

    /// <summary>
    /// A load takes effect at the end of the frame; sceneLoaded then asks the host to build the
    /// new scene's objects.
    /// </summary>
    public static class SceneManager
    {
        internal static int loading = -1;
        static int active = -1;
        public static event System.Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex)
        {
            loading = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active };
        }

        internal static void Loaded()
        {
            active = loading;
            loading = -1;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
