// Stand-in for the Unity engine: the player loop that steps a frame, with physics, mouse, input and time.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static GameObject Scene = new GameObject("Scene");
        public static GameObject Pointer;
        public static bool Running = true;
        internal static readonly List<GameObject> Destroyed = new List<GameObject>();
        private static GameObject _hovered;

        public static void Frame(bool click = false, KeyCode key = KeyCode.None)
        {
            Input.click = click;
            Input.key = key;
            foreach (var script in Scene.GetComponentsInChildren<MonoBehaviour>())
            {
                if (!script.started && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    Send(script, "Awake");
                    Send(script, "Start");
                }
            }
            foreach (var body in Scene.GetComponentsInChildren<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position += new Vector3(body.velocity.x * Time.deltaTime, body.velocity.y * Time.deltaTime);
            }
            var over = Pointer != null && Pointer.activeInHierarchy && Pointer.GetComponentsInChildren<Collider2D>().Any(c => c.enabled) ? Pointer : null;
            if (_hovered != null && _hovered != over)
            {
                SendAll(_hovered, "OnMouseExit");
            }
            _hovered = over;
            if (over != null)
            {
                SendAll(over, "OnMouseOver");
            }
            foreach (var script in Scene.GetComponentsInChildren<MonoBehaviour>())
            {
                // Update is sent whatever a script's enabled flag says, unlike Unity, which skips
                // disabled behaviours.
                if (script.started && script.gameObject.activeInHierarchy)
                {
                    Send(script, "Update");
                }
            }
            foreach (var gone in Destroyed.Select(g => g.transform))
            {
                gone._parent?.children.Remove(gone);
                gone._parent = null;
            }
            Destroyed.Clear();
            Time.time += Time.deltaTime;
        }

        private static void SendAll(GameObject target, string message)
        {
            foreach (var script in target.GetComponents<MonoBehaviour>())
            {
                Send(script, message);
            }
        }

        private static void Send(MonoBehaviour script, string message)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (method != null)
            {
                method.Invoke(script, null);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime
        {
            // deltaTime is fixed at 0.02 here, unlike Unity, where it is the measured length of
            // the last frame.
            get { return 0.02f; }
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        internal static bool click;
        internal static KeyCode key;

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 can report a press in this stub, while Unity reports other buttons
            // too.
            return button == 0 && click;
        }

        public static bool GetKeyDown(KeyCode code)
        {
            return code == key;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Running = false;
        }
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        public static int Range(int min, int max)
        {
            return min < max ? _random.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * _random.Next(1000001) / 1000000f;
        }
    }
}
