// Stand-in for the Unity 3.x engine (UnityEngine): immediate-mode GUI. Nothing is drawn; each OnGUI pass is
// recorded (control, rect, text, style, GUI.color) so a host can print the screen, and a Button answers true when a tap the
// host queued falls inside its rect. While a window covers the tap, only the window's controls can take it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class RectOffset
	{
		public int left, right;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset padding = new RectOffset();
		public Font font;
		public float fixedWidth, fixedHeight;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; font = other.font; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			normal = new GUIStyleState { background = other.normal.background };
			padding = new RectOffset { left = other.padding.left, right = other.padding.right };
		}

		/// <summary>A style by name from the current skin, as the engine looks it up.</summary>
		public static implicit operator GUIStyle(string styleName)
		{
			GUIStyle s = GUI.skin != null ? GUI.skin.FindStyle(styleName) : null;
			return s ?? new GUIStyle { name = styleName };
		}
	}

	public class GUISkin : Object, IEnumerable
	{
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle window = new GUIStyle { name = "window" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
		public GUIStyle horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		public IEnumerator GetEnumerator()
		{
			return new[] { box, button, label, textField, window, horizontalSlider, horizontalSliderThumb }.GetEnumerator();
		}

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in this) if (string.Equals(s.name, styleName, System.StringComparison.OrdinalIgnoreCase)) return s;
			if (customStyles != null) foreach (GUIStyle s in customStyles) if (s != null && s.name == styleName) return s;
			return null;
		}
	}

	/// <summary>One control drawn in the last GUI pass; Rect is on the screen (origin top left).</summary>
	public class GUIControl
	{
		public string Kind, Style, Text;
		public Rect Rect;
		public Color Color;
		public bool InWindow;
		public override string ToString() { return string.Format("{0,-14} {1,-20} \"{2}\" {3}{4}", Kind, Style, Text, Rect, Color != Color.white ? " " + Color : ""); }
	}

	public enum EventType { Repaint = 7 }

	/// <summary>The GUI event being handled: the one pass a frame here both takes the taps and repaints.</summary>
	public class Event
	{
		public static readonly Event current = new Event();
		/// <summary>
		/// This is always Repaint, so each OnGUI runs once a frame. Unity calls OnGUI several times
		/// a frame, once for layout, once for repaint and once for each input event.
		/// </summary>
		public EventType type { get { return EventType.Repaint; } }
	}

	public static class GUIUtility
	{
		/// <summary>
		/// This does nothing, unlike Unity, which changes GUI.matrix to rotate the controls drawn
		/// after it.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		/// <summary>
		/// This stays null until a script sets it, so controls drawn through the overloads without
		/// a style get an empty style name. In Unity, a null skin falls back to the default skin.
		/// </summary>
		public static GUISkin skin;
		public static Color color = Color.white;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>What the last finished pass drew.</summary>
		public static List<GUIControl> Drawn = new List<GUIControl>();
		static List<GUIControl> drawing = new List<GUIControl>();
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static Vector2 offset;
		static int windowDepth, textFieldIndex, focusedTextField = -1;
		static bool tapPending, tapInWindow;
		static Vector2 tap;
		internal static string typed;

		internal static void Reset()
		{
			Drawn = new List<GUIControl>(); drawing = new List<GUIControl>();
			offsets.Clear(); offset = Vector2.zero; windowDepth = 0; focusedTextField = -1; typed = null;
			skin = null; color = Color.white; depth = 0; matrix = Matrix4x4.identity;
		}

		internal static void BeginPass()
		{
			drawing = new List<GUIControl>();
			offsets.Clear(); offset = Vector2.zero; windowDepth = 0; textFieldIndex = 0;
			tapPending = Input.Tapped(out tap);
			tapInWindow = false;
			if (tapPending) foreach (GUIControl c in Drawn) if (c.Kind == "Window" && c.Rect.Contains(tap)) tapInWindow = true;
		}

		internal static void EndPass()
		{
			Drawn = drawing;
			typed = null;
		}

		static Rect Record(string kind, Rect r, string text, GUIStyle style)
		{
			var abs = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
			drawing.Add(new GUIControl { Kind = kind, Rect = abs, Text = text ?? "", Style = style != null ? style.name : "", Color = color, InWindow = windowDepth > 0 });
			return abs;
		}

		static bool Hit(Rect abs)
		{
			if (!tapPending || tapInWindow != windowDepth > 0 || !abs.Contains(tap)) return false;
			tapPending = false;
			return true;
		}

		public static void Label(Rect r, string text) { Label(r, text, skin != null ? skin.label : null); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, text, style); }
		public static void Box(Rect r, string text) { Box(r, text, skin != null ? skin.box : null); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("Box", r, text, style); }
		public static bool Button(Rect r, string text) { return Button(r, text, skin != null ? skin.button : null); }
		/// <summary>
		/// This answers true in the pass where Mouse0 went down inside the rect, and only the first
		/// control hit takes the tap. Unity answers true on mouse release over the button.
		/// </summary>
		public static bool Button(Rect r, string text, GUIStyle style) { return Hit(Record("Button", r, text, style)); }
		/// <summary>
		/// This answers true only in the tap's frame, like Button. Unity answers true in every
		/// frame while the mouse is held on it.
		/// </summary>
		public static bool RepeatButton(Rect r, string text) { return Hit(Record("RepeatButton", r, text, skin != null ? skin.button : null)); }

		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float aspect)
		{
			Record("DrawTexture", r, image != null ? image.name : "", null);
		}

		public static string TextField(Rect r, string text, int maxLength)
		{
			int index = textFieldIndex++;
			if (Hit(Record("TextField", r, text, skin != null ? skin.textField : null))) focusedTextField = index;
			if (index == focusedTextField && typed != null)
			{
				foreach (char ch in typed)
					if (ch == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
					else if (text.Length < maxLength) text += ch;
				drawing[drawing.Count - 1].Text = text;
			}
			return text;
		}

		public static float HorizontalSlider(Rect r, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Rect abs = Record("HorizontalSlider", r, value.ToString("0.##"), slider);
			if (Hit(abs)) value = leftValue + Mathf.Clamp01((tap.x - abs.x) / abs.width) * (rightValue - leftValue);
			return value;
		}

		public static void BeginGroup(Rect r, string text, GUIStyle style)
		{
			Rect abs = Record("Group", r, text, style);
			offsets.Push(offset);
			offset = new Vector2(abs.x, abs.y);
		}

		public static void EndGroup() { offset = offsets.Pop(); }

		public static Rect Window(int id, Rect r, WindowFunction func, string text, GUIStyle style)
		{
			Rect abs = Record("Window", r, text, style);
			offsets.Push(offset);
			offset = new Vector2(abs.x, abs.y);
			windowDepth++;
			try { func(id); }
			finally { windowDepth--; offset = offsets.Pop(); }
			return r;
		}
	}
}
