// Stand-in for the Unity engine and its Android bridge, so that FBItem builds and runs off a phone:
// only the members the script calls, and the player loop that Unity runs for a script (frame).
// The Java side holds the game's ad bridge, which is not rebuilt: its static calls are recorded and printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        private class Timer
        {
            public string name;
            public float due;
            public float rate;
        }

        private List<Timer> timers = new List<Timer>();
        private float play_time;
        private bool started;

        public void Invoke(string name, float delay)
        {
            InvokeRepeating(name, delay, 0);
        }

        public void InvokeRepeating(string name, float delay, float rate)
        {
            timers.Add(new Timer { name = name, due = play_time + delay, rate = rate });
        }

        public void StartCoroutine(IEnumerator routine)
        {
            // The whole coroutine runs at once, passing over every yield, unlike Unity, which
            // resumes it frame by frame.
            while (routine.MoveNext()) { }
        }

        // One frame of the given seconds, with the touch the host hands to it, if any.
        public void frame(float seconds, (float x, float y)? touch = null)
        {
            if (!started)
            {
                started = true;
                call("Start");
            }
            play_time += seconds * Time.timeScale;
            foreach (Timer timer in timers.Where(t => t.due <= play_time).OrderBy(t => t.due).ToList())
            {
                call(timer.name);
                if (timer.rate > 0) timer.due += timer.rate;
                else timers.Remove(timer);
            }
            call("Update");
            GUI.touch = touch;
            call("OnGUI");
            GUI.touch = null;
        }

        private void call(string name)
        {
            MethodInfo method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) method.Invoke(this, null);
        }
    }

    public static class GUI
    {
        internal static (float x, float y)? touch;

        public static bool Button(Rect rect, string text, GUIStyle style)
        {
            if (touch == null) return false;
            (float x, float y) = touch.Value;
            if (x < rect.x || y < rect.y || x >= rect.x + rect.width || y >= rect.y + rect.height) return false;
            touch = null;
            return true;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
        public Texture2D background;
    }

    public enum TextAnchor { MiddleCenter }

    public struct Color
    {
        public float r, g, b, a;
        public static readonly Color white = new Color { r = 1, g = 1, b = 1, a = 1 };
    }

    public class Texture { }

    public class Texture2D : Texture
    {
        public byte[] bytes;

        public Texture2D(int width, int height) { }

        /// <summary>
        /// The bytes are only stored and true is always returned, unlike Unity, which decodes the
        /// image and returns false when it cannot.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            bytes = data;
            return true;
        }
    }

    public class WWW
    {
        public bool isDone = true;
        public Texture2D texture;

        /// <summary>
        /// The url is read as a local file path and the object is done at once, unlike Unity's WWW,
        /// which fetches it; with no file, texture stays null.
        /// </summary>
        public WWW(string url)
        {
            if (!File.Exists(url)) return;
            texture = new Texture2D(0, 0);
            texture.LoadImage(File.ReadAllBytes(url));
        }
    }

    // The device's screen, set by the host.
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    // Kept in a file beside the built program, so that they last from one launch to the next.
    public static class PlayerPrefs
    {
        private static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        private static Dictionary<string, int> load()
        {
            if (!File.Exists(path)) return new Dictionary<string, int>();
            return File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
        }

        public static int GetInt(string key, int default_value = 0)
        {
            return load().TryGetValue(key, out int value) ? value : default_value;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = load();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public class AndroidJavaObject
    {
        // Every static call made, as class.method.
        public static List<string> calls = new List<string>();

        private string class_name;
        private string text;

        public AndroidJavaObject(string className)
        {
            class_name = className;
            text = className;
        }

        public void CallStatic(string method)
        {
            calls.Add(class_name + "." + method);
            Console.WriteLine("java: " + class_name + "." + method);
        }

        // The stand-in device's activity is of a package that the game does not list.
        public T Call<T>(string method)
        {
            if (method == "getPackageName") return (T)(object)new AndroidJavaObject("java.lang.String") { text = "com.example.game" };
            return (T)(object)text;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string field)
        {
            // The field is ignored, and every call gives a new android.app.Activity object, unlike
            // Unity, which reads the named static Java field.
            return (T)(object)new AndroidJavaObject("android.app.Activity");
        }
    }
}
