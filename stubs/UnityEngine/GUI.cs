// Plain stand-in for the Unity engine (the host): the immediate-mode GUI that OnGUI methods call.
// Nothing is drawn; Event.current carries the mouse events of the frame, in GUI coordinates (top-left origin).
namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, Repaint = 7, Layout = 8 }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
        public int button;
        public Vector2 mousePosition;
    }

    public class GUIStyle
    {
        public string name;
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle GetStyle(string styleName) { return new GUIStyle { name = styleName }; }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static string TextArea(Rect position, string text) { return text; }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
