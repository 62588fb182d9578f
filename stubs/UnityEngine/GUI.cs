// Stand-in for Unity's engine: immediate-mode GUI. Nothing is drawn; each frame's textures and
// buttons are kept for the host, with their centres in input pixels (from the bottom left).
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GUIStyle {
		public static GUIStyle none = new GUIStyle();
	}

	public sealed class GUISkin : Object {}

	/// <summary>Rects count from the top left; a group offsets the rects inside it.</summary>
	public static class GUI {
		public static GUISkin skin;
		internal static List<(string what, Vector2 centre)> drawn = new List<(string, Vector2)>();
		static Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;

		public static void BeginGroup(Rect position) {
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() => offset = groups.Pop();

		public static void DrawTexture(Rect position, Texture2D image) => Record(position, image.name);

		/// <summary>True in the frame the left button is released inside it.</summary>
		public static bool Button(Rect position, string text) {
			Rect r = Record(position, "button " + text);
			return Input.GetMouseButtonUp(0) && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static bool Button(Rect position, Texture2D image, GUIStyle style) => Button(position, image.name);

		static Rect Record(Rect position, string what) {
			var r = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			drawn.Add((what, new Vector2(r.x + r.width / 2, Screen.height - r.y - r.height / 2)));
			return r;
		}
	}
}
