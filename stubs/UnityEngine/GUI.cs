// A stand-in for the Unity engine (not Unity's code): the immediate GUI, drawn as text on the console.
// Each frame's controls are printed when they differ from the last frame's; a typed line clicks the
// button or toggle that bears its text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class GUI
	{
		internal static string click;
		internal static string printed = "";
		static List<string> _drawn = new List<string>();

		public static GUISkin skin;

		internal static void Begin()
		{
			_drawn.Clear();
		}

		internal static void End()
		{
			if (click != null)
				Console.WriteLine("nothing to click: " + click);
			click = null;
			string text = string.Join("\n", _drawn);
			if (text != printed)
			{
				printed = text;
				Console.WriteLine("---- screen ----\n" + text + "\n----------------");
			}
		}

		static bool Clicked(string text)
		{
			if (click == null || click != text)
				return false;
			click = null;
			return true;
		}

		public static void Label(Rect position, string text)
		{
			_drawn.Add(text);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			_drawn.Add(text);
		}

		public static bool Button(Rect position, string text)
		{
			_drawn.Add("[" + text + "]");
			return Clicked(text);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, text);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			_drawn.Add((value ? "[x] " : "[ ] ") + text);
			return Clicked(text) ? !value : value;
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			_drawn.Add("<texture " + (image ? image.name : "none") + ">");
		}
	}

	public class GUISkin : Object
	{
		Dictionary<string, GUIStyle> _styles = new Dictionary<string, GUIStyle>();

		public GUIStyle label = new GUIStyle();

		public GUIStyle GetStyle(string styleName)
		{
			if (!_styles.ContainsKey(styleName))
				_styles[styleName] = new GUIStyle { name = styleName };
			return _styles[styleName];
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public int fontSize;
		public bool wordWrap;
		public Vector2 contentOffset;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal.textColor = other.normal.textColor;
			alignment = other.alignment;
			fontSize = other.fontSize;
			wordWrap = other.wordWrap;
			contentOffset = other.contentOffset;
		}

		// An estimate: each character is as wide as the font size (13 when it is 0), each line 1.2 times as high.
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 13;
			string[] lines = (content.text ?? "").Split('\n');
			return new Vector2(lines.Max(l => l.Length) * size, lines.Length * size * 1.2f);
		}
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}
}
