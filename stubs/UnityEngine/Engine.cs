// Stand-in for the Unity engine's services (a host that cannot run here): assets are blank placeholders named by
// their path, nothing is drawn or played, and the host example sets the input, the frame time and the pressed GUI button.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            return new T { name = path };
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
    }

    public static class Application
    {
        public static string streamingAssetsPath { get; set; }
        public static bool isMobilePlatform => false;
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public static class Time
    {
        public static float deltaTime { get; set; }
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    public static class Random
    {
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        public static readonly List<string> Drawn = new List<string>();
        public static string Pressed;

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Drawn.Add(text);
            if (Pressed != text)
                return false;
            Pressed = null;
            return true;
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption();
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // One scene, held by the objects Find created: loading it again puts its root objects back hidden, as Find first creates them.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            foreach (var root in GameObject.Roots)
                if (root.InScene)
                    root.SetActive(false);
        }
    }
}
