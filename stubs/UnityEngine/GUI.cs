// Stand-in for UnityEngine's immediate-mode GUI: fields and buttons return what the host typed or pressed.
namespace UnityEngine
{
	public enum EventType { KeyDown = 4, Repaint = 7, repaint = 7, Layout = 8 }

	public class Event
	{
		public static Event current { get; internal set; } = new Event();
		public EventType type { get; internal set; } = EventType.Layout;
		public KeyCode keyCode { get; internal set; }
	}

	public class GUIStyle { }

	public class GUISettings
	{
		public Color cursorColor { get; set; }
	}

	public class GUISkin : Object
	{
		public GUISettings settings { get; } = new GUISettings();
	}

	public static class GUI
	{
		static string nextName;
		static int unnamed;

		public static GUISkin skin { get; } = new GUISkin();

		internal static void BeginCall() { nextName = null; unnamed = 0; }

		/// The text the host typed for this control (once), else the value passed in. Unnamed fields are "#0", "#1"... per OnGUI call.
		internal static string Field(string text, int maxLength)
		{
			string name = nextName ?? "#" + unnamed++;
			nextName = null;
			string typed;
			if (!EngineHost.typed.TryGetValue(name, out typed)) return text;
			EngineHost.typed.Remove(name);
			return typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
		}

		internal static bool Pressed(string label) { nextName = null; return EngineHost.pressed.Remove(label); }

		public static void SetNextControlName(string name) { nextName = name; }
		public static string GetNameOfFocusedControl() { return EngineHost.focused; }
		/// <summary>
		/// The Rect, style and mask arguments are ignored. Unlike Unity, the text changes only by
		/// what the host typed, never from real key presses.
		/// </summary>
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Field(text, maxLength); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return Field(password, maxLength); }
		/// <summary>
		/// This returns true only for a label the host pressed, not for a mouse click inside the
		/// Rect as in Unity.
		/// </summary>
		public static bool Button(Rect position, string text) { return Pressed(text); }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Label(string text) { }
		public static void Label(string text, GUIStyle style) { }
		public static string TextField(string text, int maxLength) { return GUI.Field(text, maxLength); }
		public static bool Button(string text) { return GUI.Pressed(text); }
	}
}
