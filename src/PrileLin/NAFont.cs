using UnityEngine;

namespace PrileLin
{
	/// <summary>
	/// The game's font: the colour numbers that ColorNo/TextColor take, and the width rule of its
	/// glyphs. A full-width glyph is EM pixels wide per font-size unit (size 12 gives the message
	/// window's 37.3-pixel pitch); a half-width one is half that.
	/// </summary>
	public static class NAFont
	{
		/// <summary>Colour numbers, in the order of COLOR.</summary>
		public enum Color0
		{
			Black,
			White,
			Brown,
			Red,
			Gray,
			Blue,
		}

		static readonly Color[] COLOR =
		{
			new Color(0f, 0f, 0f),
			new Color(1f, 1f, 1f),
			new Color(0.42f, 0.27f, 0.14f),
			new Color(0.75f, 0.17f, 0.17f),
			new Color(0.46f, 0.46f, 0.48f),
			new Color(0.16f, 0.35f, 0.75f),
		};

		public const float EM = 37.3f / 12f;

		/// <summary>The colour of a colour number; an unknown number gives black.</summary>
		public static Color GetColor(int no)
		{
			if (no < 0 || no >= COLOR.Length)
			{
				return COLOR[0];
			}
			return COLOR[no];
		}

		/// <summary>Pixel width of the widest line of the text at the font size.</summary>
		public static float Width(string text, float size)
		{
			float max = 0;
			float width = 0;
			foreach (char c in text)
			{
				if (c == '\n')
				{
					width = 0;
					continue;
				}
				// ASCII and half-width katakana are half-width.
				bool half = c < 0x80 || (c >= '\uFF61' && c <= '\uFF9F');
				width += (half ? 0.5f : 1f) * size * EM;
				if (width > max)
				{
					max = width;
				}
			}
			return max;
		}
	}
}
