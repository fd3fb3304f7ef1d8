// Stand-in for the game engine (UnityEngine 4.x): GUI, Gizmos and textures. Nothing is drawn: each
// frame records as text what it was asked to draw (Engine.Drawn), so that the host can print it.
using System;
using System.IO;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle();
	}

	public static class GUI
	{
		public static bool enabled = true;
		public static GUISkin skin = new GUISkin();

		/// <summary>True when the button is released this frame inside the rectangle (y runs downward) and GUI is enabled.</summary>
		public static bool Button(Rect a_Rect, string a_Text)
		{
			Engine.Draw("button \"" + a_Text + "\" " + a_Rect + (enabled ? "" : " disabled"));
			Vector2 lv_Cursor = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			return enabled && Input.s_LeftUp && a_Rect.Contains(lv_Cursor);
		}

		public static void Label(Rect a_Rect, string a_Text)
		{
			Engine.Draw("label \"" + a_Text + "\" " + a_Rect);
		}

		public static void Label(Rect a_Rect, string a_Text, GUIStyle a_Style)
		{
			Label(a_Rect, a_Text);
		}

		public static void DrawTexture(Rect a_Rect, Texture2D a_Texture)
		{
			Engine.Draw("texture \"" + a_Texture.name + "\" " + a_Rect);
		}
	}

	/// <summary>Lays nothing out: its labels and buttons are recorded without a place.</summary>
	public static class GUILayout
	{
		public static void Label(string a_Text)
		{
			Engine.Draw("label \"" + a_Text + "\"");
		}

		public static void Label(string a_Text, GUIStyle a_Style)
		{
			Label(a_Text);
		}

		/// <summary>True when the button is released anywhere this frame.</summary>
		public static bool Button(string a_Text)
		{
			Engine.Draw("button \"" + a_Text + "\"");
			return Input.s_LeftUp;
		}

		public static void BeginArea(Rect a_Rect) { }
		public static void EndArea() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 a_From, Vector3 a_To)
		{
			Engine.Draw("line " + a_From + " " + a_To);
		}

		public static void DrawCube(Vector3 a_Center, Vector3 a_Size)
		{
			Engine.Draw("cube " + a_Center + " " + a_Size);
		}

		public static void DrawWireSphere(Vector3 a_Center, float a_Radius)
		{
			Engine.Draw("wire sphere " + a_Center + " " + a_Radius + " " + color);
		}
	}

	/// <summary>Nothing is rendered, so a texture keeps only its name.</summary>
	public class Texture2D : Object
	{
		public Texture2D(int a_Width, int a_Height)
		{
		}
	}

	public static class Resources
	{
		/// <summary>The PNG texture of that name in the game's Resources folder, or null.</summary>
		public static Object Load(string a_Name)
		{
			string lv_Path = Path.Combine(AppContext.BaseDirectory, "Resources", a_Name + ".png");
			if (!File.Exists(lv_Path))
			{
				return null;
			}
			return new Texture2D(0, 0) { name = a_Name };
		}
	}
}
