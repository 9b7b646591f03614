// Stand-in for the Unity engine (not Unity itself): time, input, screen, camera, renderers, sound, GUI, saved prefs and the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float time;
    }

    public enum KeyCode { None, Space, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // What the host sets holds for the coming frame only.
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];

        public static void PressKey(KeyCode key) => keys.Add(key);

        public static void SetTouch(TouchPhase phase, Vector2 position) => touches.Add(new Touch { phase = phase, position = position });

        internal static void EndFrame()
        {
            keys.Clear();
            touches.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1280 x 720 in this stub, while Unity reports the real screen
        /// size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    // An orthographic camera.
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = 5;

        /// <summary>
        /// The first enabled camera on an active object counts as main here, while Unity requires
        /// the MainCamera tag.
        /// </summary>
        public static Camera main => Engine.sceneObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * width, p.y + (v.y - 0.5f) * height, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 v) => ViewportToWorldPoint(new Vector3(v.x / Screen.width, v.y / Screen.height, v.z));
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // Keeps what it was told to emit and play.
    public class ParticleSystem : Component
    {
        public float startSpeed;
        public bool loop;
        [NonSerialized] public int emitted;
        [NonSerialized] public int plays;

        /// <summary>
        /// Emit only adds to a counter; no particles exist.
        /// </summary>
        public void Emit(int count) => emitted += count;

        public void Play() => plays++;
    }

    public class AudioClip : Object { }

    // Keeps what it played.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [NonSerialized] public int plays;
        [NonSerialized] public AudioClip lastClip;

        public void Play()
        {
            plays++;
            lastClip = clip;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            plays++;
            lastClip = oneShot;
        }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    // Keeps the labels drawn in the last frame.
    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    public static class Application
    {
        public static string openedURL;
        public static bool quitRequested;

        public static void OpenURL(string url) => openedURL = url;

        /// <summary>
        /// Quit only sets a flag, which Host.quit reads, while Unity closes the app.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Ints kept in a plain file, "key=value" a line, written at each SetInt: $PLAYERPREFS, else ~/.playerprefs.
    public static class PlayerPrefs
    {
        static string loadedPath;
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");

        static Dictionary<string, int> Values
        {
            get
            {
                if (loadedPath != FilePath)
                {
                    loadedPath = FilePath;
                    values.Clear();
                    if (File.Exists(loadedPath))
                        foreach (string line in File.ReadAllLines(loadedPath))
                        {
                            int eq = line.LastIndexOf('=');
                            if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                        }
                }
                return values;
            }
        }

        public static IReadOnlyDictionary<string, int> all => Values;

        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(loadedPath, values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
