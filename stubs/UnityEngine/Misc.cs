// Stand-in for the rest of UnityEngine that the game touches: vectors, rotation and colour as plain
// structs; Application (an Android build, English; Quit and OpenURL go to the Engine), Input keys
// and the on-screen keyboard set by the host, Handheld.Vibrate counted, GUI.Label recorded;
// Screen.sleepTimeout and Resources.UnloadUnusedAssets do nothing; WWW does a real GET with HttpClient.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public Vector3(float x, float y) { this.x = x; this.y = y; this.z = 0f; }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0f);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        // Degrees, applied Z then X then Y, as Unity does.
        public static Quaternion Euler(Vector3 euler)
        {
            double r = Math.PI / 360.0;
            double cx = Math.Cos(euler.x * r), sx = Math.Sin(euler.x * r);
            double cy = Math.Cos(euler.y * r), sy = Math.Sin(euler.y * r);
            double cz = Math.Cos(euler.z * r), sz = Math.Sin(euler.z * r);
            return new Quaternion(
                (float)(sx * cy * cz + cx * sy * sz),
                (float)(cx * sy * cz - sx * cy * sz),
                (float)(cx * cy * sz - sx * sy * cz),
                (float)(cx * cy * cz + sx * sy * sz));
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1f; }

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class GUIStyle
    {
    }

    public static class GUI
    {
        // Nothing is drawn: the text is kept in Engine.GuiLabels for this frame.
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.GuiLabels.Add(text);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        Android = 11,
    }

    public enum SystemLanguage
    {
        English = 10,
        German = 15,
        Indonesian = 20,
        Italian = 21,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Thai = 36,
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Engine.OpenedURLs.Add(url);
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        // True in the frame after Engine.PressKey(key): the key went down then.
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.IsKeyDown(key);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Engine.Vibrations++;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
    }

    // The host types into the last opened keyboard with Engine.Type.
    public class TouchScreenKeyboard
    {
        public string text { get; set; }
        public bool done { get; internal set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
        {
            Engine.Keyboard = new TouchScreenKeyboard { text = text };
            return Engine.Keyboard;
        }
    }

    // A real GET on a worker; the result lands on the main thread. An image is not decoded:
    // success gives a blank placeholder texture.
    public class WWW
    {
        static readonly HttpClient http = new HttpClient();
        internal bool isDone;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                string failure = null;
                try
                {
                    using (HttpResponseMessage response = await http.GetAsync(url))
                    {
                        response.EnsureSuccessStatusCode();
                        await response.Content.ReadAsByteArrayAsync();
                    }
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                Engine.Post(() =>
                {
                    error = failure;
                    if (failure == null)
                        texture = new Texture2D(8, 8);
                    isDone = true;
                });
            });
        }

        public string error { get; private set; }
        public Texture2D texture { get; private set; }

        // The reply is released as soon as it is read: nothing is left to free.
        public void Dispose()
        {
        }
    }
}
