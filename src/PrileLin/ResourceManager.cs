using System.Collections.Generic;
using UnityEngine;

namespace PrileLin
{
	/// <summary>
	/// Keeps the textures the layouts load, by file name ("Texture/ui/x.png"), so that a texture
	/// several layouts use is read once. Unload drops a texture unless it is fixed (setFix); a
	/// fixed one stays until Release. A texture file that is not there gives the blank placeholder
	/// "Texture/blank".
	/// </summary>
	public static class ResourceManager
	{
		public const string BLANK = "Texture/blank";

		static Dictionary<string, Texture> s_texture = new Dictionary<string, Texture>();
		static HashSet<string> s_fix = new HashSet<string>();

		public static void Initialize()
		{
			s_texture.Clear();
			s_fix.Clear();
		}

		public static void Release()
		{
			s_texture.Clear();
			s_fix.Clear();
		}

		/// <summary>True: the resource of that file name stays loaded when it is unloaded.</summary>
		public static void setFix(string name, bool flg)
		{
			if (flg)
			{
				s_fix.Add(name);
			}
			else
			{
				s_fix.Remove(name);
			}
		}

		/// <summary>The texture at the Resources path (no extension).</summary>
		internal static Texture LoadTexture(string path)
		{
			Texture tex;
			if (!s_texture.TryGetValue(path + ".png", out tex))
			{
				tex = Resources.Load<Texture2D>(path);
				if (tex == null)
				{
					tex = Resources.Load<Texture2D>(BLANK);
				}
				s_texture[path + ".png"] = tex;
			}
			return tex;
		}

		internal static void Unload(string path)
		{
			if (!s_fix.Contains(path + ".png"))
			{
				s_texture.Remove(path + ".png");
			}
		}
	}
}
