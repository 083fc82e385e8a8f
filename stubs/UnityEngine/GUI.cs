// Part of the stand-in for the Unity engine: immediate-mode GUI whose draw calls are recorded, not drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
	}

	public class GUI
	{
		// One draw call of a frame: the control's name (from SetNextControlName), kind (with "/<skin name>" when
		// GUI.skin is not the default), rect (GUI coordinates, y down), text, whether GUI.enabled was on, GUI.color.
		public class Record
		{
			public string Name;
			public string Kind;
			public Rect Rect;
			public string Text;
			public bool Enabled;
			public Color Color;
			public override string ToString() { return Name + " " + Kind + " " + Text + (Enabled ? "" : " (disabled)"); }
		}

		// ---- the stand-in's own API ----
		// The draw calls of the last finished frame.
		public static List<Record> pLastFrame { get { return World.W.GuiLast; } }
		// The next TextField drawn under that control name returns this text (once).
		public static void TypeText(string controlName, string text) { World.W.TypedText[controlName] = text; }

		public static bool enabled { get { return World.W.GuiEnabled; } set { World.W.GuiEnabled = value; } }
		public static Color color { get { return World.W.GuiColor; } set { World.W.GuiColor = value; } }
		public static GUISkin skin
		{
			get { return World.W.GuiSkin ?? World.W.DefaultSkin; }
			set { World.W.GuiSkin = value; }
		}
		public static void SetNextControlName(string name) { World.W.NextControlName = name; }

		static void Draw(string kind, Rect r, string text)
		{
			World w = World.W;
			GUISkin s = w.GuiSkin;
			if (s != null && s != w.DefaultSkin) kind += "/" + s.name;
			w.GuiFrame.Add(new Record { Name = w.NextControlName ?? "", Kind = kind, Rect = r, Text = text ?? "", Enabled = w.GuiEnabled, Color = w.GuiColor });
			w.NextControlName = null;
		}
		static string TextOf(Texture t) { return t != null ? t.name : ""; }

		public static void Label(Rect r, string text) { Draw("Label", r, text); }
		public static void Box(Rect r, string text) { Draw("Box", r, text); }
		public static void DrawTexture(Rect r, Texture image) { Draw("Texture", r, TextOf(image)); }
		// Buttons are drawn only: the game's UI framework does its own hit test from Input.
		public static bool Button(Rect r, string text) { Draw("Button", r, text); return false; }
		public static string TextField(Rect r, string text) { return Field("TextField", r, text, -1); }
		public static string TextField(Rect r, string text, int maxLength) { return Field("TextField", r, text, maxLength); }
		static string Field(string kind, Rect r, string text, int maxLength)
		{
			World w = World.W;
			string name = w.NextControlName, typed;
			if (name != null && w.GuiEnabled && w.TypedText.TryGetValue(name, out typed))
			{
				w.TypedText.Remove(name);
				text = maxLength >= 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
			}
			Draw(kind, r, text);
			return text;
		}
	}
}
