using UnityEngine;

namespace PrileLin
{
	/// <summary>
	/// A line or block of text: a GameObject with a UnityEngine.TextMesh. Its transform.position is
	/// the text's anchor point in screen pixels (origin top left); the anchor says which point of
	/// the text block sits there, the align how its lines line up.
	/// Anchor(int) takes UnityEngine.TextAnchor numbers and Align(int) UnityEngine.TextAlignment
	/// numbers (TextAlign); the enums below are the names the game uses for them.
	/// </summary>
	public class NATextMesh
	{
		/// <summary>A point of a rectangle, also the text anchor put there (TextAnchor numbers).</summary>
		public enum AnchorType
		{
			LEFT_UP = (int)TextAnchor.UpperLeft,
			LEFT_MID = (int)TextAnchor.MiddleLeft,
			CENTER_MID = (int)TextAnchor.MiddleCenter,
		}

		public enum Anchor_Type
		{
			LEFT = (int)AnchorType.LEFT_MID,
		}

		public enum Alignment_Type
		{
			LEFT = (int)PrileLin.TextAlign.Left,
			CENTER = (int)PrileLin.TextAlign.Center,
		}

		public enum emAlign
		{
			Center = (int)PrileLin.TextAlign.Center,
		}

		public enum AlignType
		{
			CENTER = (int)PrileLin.TextAlign.Center,
		}

		internal GameObject m_obj;
		TextMesh m_text;
		float m_size = 12;

		public NATextMesh()
		{
			m_obj = new GameObject("NATextMesh");
			m_text = m_obj.AddComponent<TextMesh>();
			m_text.fontSize = 12;
		}

		public void Draw(string text)
		{
			m_text.text = text;
		}

		public void Anchor(int anchor)
		{
			m_text.anchor = (TextAnchor)anchor;
		}

		public void Align(int align)
		{
			m_text.alignment = (TextAlignment)align;
		}

		public void Align(TextAlign align)
		{
			Align((int)align);
		}

		public void FontSize(float size)
		{
			m_size = size;
			m_text.fontSize = Mathf.RoundToInt(size);
		}

		public void fontStyleBold()
		{
			m_text.fontStyle = FontStyle.Bold;
		}

		/// <summary>Colour by number (NAFont.Color0).</summary>
		public void ColorNo(int no)
		{
			m_text.color = NAFont.GetColor(no);
		}

		public void ColorChange(Color color)
		{
			m_text.color = color;
		}

		/// <summary>Pixel width of the drawn text.</summary>
		public float Width()
		{
			return NAFont.Width(m_text.text, m_size) * m_obj.transform.localScale.x;
		}

		public Vector2 Pos()
		{
			return m_obj.transform.position;
		}

		public void Pos(Vector2 pos)
		{
			m_obj.transform.position = new Vector3(pos.x, pos.y, m_obj.transform.position.z);
		}

		public void PosZ(float z)
		{
			Vector3 p = m_obj.transform.localPosition;
			m_obj.transform.localPosition = new Vector3(p.x, p.y, z);
		}

		/// <summary>Puts the text at the point of the rectangle that the anchor names, anchored there.</summary>
		public void setPosition(float x, float y, float width, float height, AnchorType anchor)
		{
			Pos(AnchorPos(new Rect(x, y, width, height), anchor));
			Anchor((int)anchor);
		}

		/// <summary>The point of the rectangle that the anchor names.</summary>
		internal static Vector2 AnchorPos(Rect rect, AnchorType anchor)
		{
			Vector2 pos = new Vector2(rect.x, rect.y);
			if (anchor != AnchorType.LEFT_UP)
			{
				pos.y += rect.height / 2;
			}
			if (anchor == AnchorType.CENTER_MID)
			{
				pos.x += rect.width / 2;
			}
			return pos;
		}

		/// <summary>
		/// Puts the text at the point of the mesh that the anchor names. With parent (the default) the
		/// text also hangs under the mesh's parent, so it shows, hides and moves with the layout.
		/// </summary>
		public void SetPositionToNAMesh(NAMesh mesh, AnchorType anchor, bool parent = true)
		{
			Rect rect = mesh.ScreenRect();
			setPosition(rect.x, rect.y, rect.width, rect.height, anchor);
			if (parent && mesh.m_obj.transform.parent != null)
			{
				Parent(mesh.m_obj.transform.parent.gameObject);
			}
		}

		/// <summary>Hangs the text under the object; it keeps its place on the screen.</summary>
		public void Parent(GameObject parent)
		{
			Vector3 p = m_obj.transform.position;
			m_obj.transform.parent = parent.transform;
			m_obj.transform.position = p;
		}

		public void Visible(bool flg)
		{
			m_obj.SetActive(flg);
		}

		public bool Visible()
		{
			return m_obj.activeSelf;
		}

		public void Release()
		{
			if (m_obj != null)
			{
				Object.Destroy(m_obj);
				m_obj = null;
			}
		}
	}
}
