// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUIStyleState) and Gizmos: nothing is
// drawn. Host/tests press a button with GUI.Press(label): the Button with that label returns true once, in the next OnGUI
// pass. GUI.Labels holds the labels and button texts drawn in the last OnGUI pass.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class GUI
    {
        private static List<string> pressed = new List<string>();
        private static List<string> pressing = new List<string>();

        public static readonly List<string> Labels = new List<string>();

        // Stand-in extra for host/tests.
        public static void Press(string text)
        {
            pressed.Add(text);
        }

        public static bool Button(Rect position, string text, GUIStyle style) => Clicked(text);

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        internal static bool Clicked(string text)
        {
            Labels.Add(text);
            return pressing.Remove(text);
        }

        // Before each frame's OnGUI pass: the presses made since the last pass become clickable.
        [ModuleInitializer]
        internal static void Register()
        {
            Engine.FrameHooks.Add(_ =>
            {
                Labels.Clear();
                pressing = pressed;
                pressed = new List<string>();
            });
            Engine.ResetHooks.Add(() =>
            {
                Labels.Clear();
                pressed.Clear();
                pressing.Clear();
            });
        }
    }

    public class GUILayout
    {
        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void Label(string text, GUIStyle style)
        {
            GUI.Labels.Add(text);
        }

        public static bool Button(string text) => GUI.Clicked(text);
    }

    public sealed class GUIStyle
    {
        public static GUIStyle none => new GUIStyle();

        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
