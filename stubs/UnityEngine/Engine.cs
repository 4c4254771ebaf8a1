// Stand-in for the Unity engine (not Unity itself): the frame loop on its own clock, and the
// device it runs on (time, input, screen, application, log). The example and the tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The player loop: the example and the tests call Frame once for each frame.</summary>
    public static class Engine
    {
        internal const float Step = 1f / 30f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static long frame;
        internal static double now;

        /// <summary>Exceptions thrown by scripts, logged and passed over as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Advances the clock, activates an allowed scene load, then calls Start, Update
        /// and the due coroutines, clears the one-frame input and carries out Destroy.</summary>
        public static void Frame()
        {
            frame++;
            now = frame * (double)Step;
            SceneManagement.SceneManager.ActivateAllowed();

            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Runs(b) && b.started) b.Send("Update");

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.OwnerGone) c.done = true;
                if (!c.done && c.Due) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            behaviours.RemoveAll(b => b.destroyed);

            Input.Clear();
            foreach (GameObject go in toDestroy.ToArray()) go.DestroyNow();
            toDestroy.Clear();
        }

        /// <summary>Runs frames until the clock has gone at least that far, one frame at the least.</summary>
        public static void Run(float seconds)
        {
            double end = now + seconds - 1e-6;
            do Frame(); while (now < end);
        }

        private static bool Runs(MonoBehaviour b)
        {
            return b && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(o => o.activeInHierarchy);
        }

        /// <summary>The root objects of the loaded scenes.</summary>
        public static GameObject[] Roots()
        {
            return objects.Where(o => o.transform.parent == null).ToArray();
        }

        internal static void LogException(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        /// <summary>A fresh start, as when the application is launched again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Roots()) go.DestroyNow();
            behaviours.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Errors.Clear();
            frame = 0;
            now = 0;
            Input.Clear();
            Screen.SetResolution(1920, 1080, true);
            Screen.sleepTimeout = 0;
            Screen.orientation = ScreenOrientation.Portrait;
            SceneManagement.SceneManager.Reset();
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        public static float fixedTime => time;
        public static float deltaTime => Engine.Step;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode { A, P, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4 }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly List<Touch> frameTouches = new List<Touch>();

        public static Touch[] touches => frameTouches.ToArray();

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        /// <summary>The player presses a key: it is down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        /// <summary>The player touches the screen at that point during the next frame.</summary>
        public static void TouchScreen(Vector2 position)
        {
            frameTouches.Add(new Touch { position = position, phase = TouchPhase.Began });
        }

        internal static void Clear()
        {
            pressed.Clear();
            frameTouches.Clear();
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }

        /// <summary>No browser here: the address is written out.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }
}
