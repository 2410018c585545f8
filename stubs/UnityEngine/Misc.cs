// Stand-in for Unity's Input, Screen, Cursor, Gizmos, GUI and ColorUtility (UnityEngine is not available here),
// written from the game's calls: plain holders; there is no keyboard, screen or drawing here.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum KeyCode
    {
        P = 112
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;

        // There is no keyboard here: no key is ever pressed.
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    // A 1920 x 1080 screen, the 16:9 of the Camera stand-in, unless the host sets another.
    public static class Screen
    {
        private static int _width = 1920;
        private static int _height = 1080;

        public static int width => _width;
        public static int height => _height;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            _width = width;
            _height = height;
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }

    public enum TextAnchor
    {
        UpperLeft
    }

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

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public static class ColorUtility
    {
        // Reads "#RGB", "#RGBA", "#RRGGBB" and "#RRGGBBAA".
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default(Color);
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#') return false;
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                string wide = "";
                foreach (char c in hex) wide += new string(c, 2);
                hex = wide;
            }
            if (hex.Length == 6) hex += "FF";
            uint v;
            if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v)) return false;
            color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }

    // Named values of a holder (material properties, animator parameters), kept in lists so that Instantiate
    // gives the copy its own table.
    internal sealed class ValueTable
    {
        private List<string> _names = new List<string>();
        private List<object> _values = new List<object>();

        public T Get<T>(string name)
        {
            int i = _names.IndexOf(name);
            return i >= 0 && _values[i] is T v ? v : default(T);
        }

        public void Set(string name, object value)
        {
            int i = _names.IndexOf(name);
            if (i >= 0) _values[i] = value;
            else
            {
                _names.Add(name);
                _values.Add(value);
            }
        }

        public ValueTable Copy()
        {
            ValueTable t = new ValueTable();
            t._names.AddRange(_names);
            t._values.AddRange(_values);
            return t;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // The game imports this namespace and uses nothing from it; a namespace is only seen with a type in it.
    internal static class NamespaceMarker
    {
    }
}
