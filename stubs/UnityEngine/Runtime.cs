// Stand-in for the Unity engine (not Unity itself): time, input held by the host, the recorded GUI, the screen,
// the cursor, scenes and the log. Only the members that the game's scripts call.
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale => 1;
        public static float time => Engine.time;
    }

    public enum KeyCode { BackQuote, E, L, Q, R }

    public static class Input
    {
        public static float GetAxis(string axisName) => Engine.held.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetKey(KeyCode key) => Engine.held.ContainsKey(key.ToString());
        public static bool GetKeyDown(KeyCode key) => Engine.went_down.Contains(key.ToString());
        public static bool anyKeyDown => Engine.went_down.Any(name => !name.StartsWith("Mouse"));
    }

    public static class Screen
    {
        public const int width = 1024;
        public const int height = 768;
    }

    // each call is recorded with the colour of the moment: this is the screen
    public static class GUI
    {
        public static Color color = Color.white;

        public static void Label(Rect position, string text) => Label(position, text, null);

        public static void Label(Rect position, string text, GUIStyle style) => Engine.drawing.Add(new Drawn(position, text, null, color));

        public static void DrawTexture(Rect position, Texture image) => Engine.drawing.Add(new Drawn(position, null, image, color));
    }

    public record Drawn(Rect position, string text, Texture texture, Color color);

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        public static int loadedLevel => Engine.scene_index;

        public static void LoadLevel(string name) => Engine.RequestLoad(Engine.scene_names.IndexOf(name));

        public static void LoadLevel(int index) => Engine.RequestLoad(index);

        public static void Quit()
        {
            Engine.Out.WriteLine("quit");
            Engine.quit = true;
        }

        public static void OpenURL(string url) => Engine.Out.WriteLine("url: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine("log: " + message);
    }
}
