using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace PrileLin
{
	/// <summary>
	/// One screen's parts, read from a layout file (a text file under Resources, e.g.
	/// "ui/story/story_explanation"). Each line that is not blank or a "#" comment is one part, in
	/// the order of the screen's layOut_* enum, so a part's index is its enum value:
	///   kind name texture x y width height
	/// kind is "mesh" or "button"; texture is a Resources path ("Texture/ui/x") or "-" for a mesh
	/// that is only a place to put text (not drawn); x y width height is the rectangle in screen
	/// pixels, origin top left. A button's id (GetVarInt) is its index, and a tap on it calls the
	/// callback given to FileLoad. Proc runs the buttons' touch handling.
	/// </summary>
	public class NALayOut
	{
		NAMesh[] m_mesh;
		NAButton[] m_button;
		List<string> m_texture = new List<string>();
		bool m_load;

		public void FileLoad(string path, NAButtonFunc func)
		{
			FileLoad(path, func, false);
		}

		/// <summary>Builds the parts; with fix their textures stay loaded after Release.</summary>
		public void FileLoad(string path, NAButtonFunc func, bool fix)
		{
			List<NAMesh> meshes = new List<NAMesh>();
			List<NAButton> buttons = new List<NAButton>();
			TextAsset file = Resources.Load<TextAsset>(path);
			if (file == null)
			{
				NADebug.Log("[NALayOut] no layout file " + path);
			}
			string[] lines = file == null ? new string[0] : file.text.Split('\n');
			foreach (string line in lines)
			{
				string[] fields = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (fields.Length == 0 || fields[0].StartsWith("#"))
				{
					continue;
				}
				Rect rect = new Rect(Num(fields[3]), Num(fields[4]), Num(fields[5]), Num(fields[6]));
				Material mat = new Material(Shader.Find("Unlit/Transparent"));
				if (fields[2] != "-")
				{
					mat.mainTexture = ResourceManager.LoadTexture(fields[2]);
					m_texture.Add(fields[2]);
					if (fix)
					{
						ResourceManager.setFix(fields[2] + ".png", true);
					}
				}
				if (fields[0] == "button")
				{
					NAButton button = new NAButton();
					button.Create(fields[1], mat, rect);
					button.SetVarInt(buttons.Count);
					button.ButtonCallBack(func);
					buttons.Add(button);
					meshes.Add(button.GetMesh());
				}
				else
				{
					NAMesh mesh = new NAMesh();
					mesh.m_obj.name = fields[1];
					mesh.SetMesh(mat, rect.width, rect.height);
					mesh.Pos(new Vector2(rect.x, rect.y));
					mesh.m_obj.GetComponent<MeshRenderer>().enabled = fields[2] != "-";
					buttons.Add(null);
					meshes.Add(mesh);
				}
			}
			m_mesh = meshes.ToArray();
			m_button = buttons.ToArray();
			m_load = true;
		}

		static float Num(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>True once the parts are built.</summary>
		public bool FileWait()
		{
			return m_load;
		}

		public void Proc()
		{
			for (int i = 0; m_button != null && i < m_button.Length; i++)
			{
				if (m_button[i] != null)
				{
					m_button[i].Proc();
				}
			}
		}

		public void SetParent(GameObject parent)
		{
			SetParent(parent, 0);
		}

		/// <summary>Hangs every part under the object, at the depth z in it.</summary>
		public void SetParent(GameObject parent, float z)
		{
			for (int i = 0; i < m_mesh.Length; i++)
			{
				if (m_button[i] != null)
				{
					m_button[i].Parent(parent);
					m_button[i].PosZ(z);
				}
				else
				{
					m_mesh[i].Parent(parent);
					m_mesh[i].PosZ(z);
				}
			}
		}

		/// <summary>The part's mesh (a button's too).</summary>
		public NAMesh GetMesh(int no)
		{
			return m_mesh[no];
		}

		/// <summary>The part's button, or null for a mesh part.</summary>
		public NAButton GetButton(int no)
		{
			return m_button[no];
		}

		public void Release()
		{
			if (m_mesh == null)
			{
				return;
			}
			for (int i = 0; i < m_mesh.Length; i++)
			{
				if (m_button[i] != null)
				{
					m_button[i].Release();
				}
				else
				{
					m_mesh[i].Release();
				}
			}
			foreach (string tex in m_texture)
			{
				ResourceManager.Unload(tex);
			}
			m_texture.Clear();
			m_mesh = null;
			m_button = null;
		}
	}
}
