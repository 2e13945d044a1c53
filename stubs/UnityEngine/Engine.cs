// Stand-in for the Unity engine (UnityEngine): application, time, input, log, resources and the small
// value types that the project's scripts call.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public enum KeyCode { None, Escape }

    public enum TextAnchor { UpperLeft }

    public enum NetworkConnectionError { NoError, ConnectionFailed }

    public class ExecuteInEditMode : Attribute
    {
    }

    public static class Application
    {
        /// <summary>
        /// This stub always gives Android, whatever the host, unlike Unity, which reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static bool isEditor => false;

        public static void LoadLevel(string name)
        {
            if (Player.buildOrder.Contains(name))
                Player.pendingLevel = name;
            else
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
        }

        public static void LoadLevel(int index)
        {
            if (index >= 0 && index < Player.buildOrder.Count)
                Player.pendingLevel = Player.buildOrder[index];
            else
                Debug.LogError("Level (" + index + ") couldn't be loaded because it has not been added to the build settings.");
        }

        public static void Quit() => Player.quit = true;
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float timeScale = 1;
    }

    /// <summary>
    /// The size is fixed at 960 by 640 in this stub, unlike Unity, where it follows the real screen
    /// or window.
    /// </summary>
    public static class Screen
    {
        public static int width => 960;

        public static int height => 640;
    }

    public static class Input
    {
        /// <summary>
        /// This stub always gives the zero vector, unlike Unity, which gives the pointer's current
        /// position in pixels.
        /// </summary>
        public static Vector3 mousePosition => default;

        public static bool GetKeyDown(KeyCode key) => Player.keysDown.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Player.log.Add("log: " + message);

        public static void LogWarning(object message) => Player.log.Add("warning: " + message);

        public static void LogError(object message) => Player.log.Add("error: " + message);
    }

    public static class Resources
    {
        /// <summary>Reads the file at this path under Resources, without its extension: a PNG as a Texture2D, a sound as an AudioClip.</summary>
        public static Object Load(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string file = Directory.Exists(Path.GetDirectoryName(full))
                ? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            // Any file found here that is not a .png comes back as an AudioClip, unlike Unity,
            // which loads a text file as a TextAsset.
            if (!file.EndsWith(".png"))
                return new AudioClip { name = Path.GetFileName(path) };
            var texture = new Texture2D(2, 2) { name = Path.GetFileName(path) };
            texture.LoadImage(File.ReadAllBytes(file));
            return texture;
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class RenderSettings
    {
        public static Material skybox;

        public static Color fogColor;
    }

    public static class Physics
    {
        // The stand-in has no colliders' shapes: a ray hits nothing.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            return false;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Coroutine
    {
        internal System.Collections.IEnumerator routine;
        internal int frame;
        internal float resumeAt;
    }

    // There is no network here: a request ends at once with an error.
    public class WWW
    {
        public WWW(string url) => error = "No network: " + url;

        public string error { get; }

        public string data => "";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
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

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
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

    public struct Color
    {
        public float r, g, b, a;

        public static Color grey => new Color { r = 0.5f, g = 0.5f, b = 0.5f, a = 1 };

        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
    }
}
