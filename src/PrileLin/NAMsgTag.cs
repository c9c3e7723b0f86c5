using UnityEngine;

namespace PrileLin
{
	/// <summary>
	/// A block of several lines of master text (captions, notices). The text may hold the
	/// TextMesh rich-text tags (&lt;color&gt;, &lt;b&gt;, &lt;size&gt;), which the TextMesh draws;
	/// '\n' starts a line, and lines are Spacing pixels apart.
	/// </summary>
	public class NAMsgTag
	{
		GameObject m_obj;
		TextMesh m_text;
		float m_size = 12;
		float m_spacing;

		public NAMsgTag()
		{
			m_obj = new GameObject("NAMsgTag");
			m_text = m_obj.AddComponent<TextMesh>();
			Size(m_size);
		}

		/// <summary>Font size.</summary>
		public void Size(float size)
		{
			m_size = size;
			m_text.fontSize = Mathf.RoundToInt(size);
			Spacing(m_spacing);
		}

		/// <summary>Pixels from one line to the next; 0 keeps the font's own line height.</summary>
		public void Spacing(float spacing)
		{
			m_spacing = spacing;
			m_text.lineSpacing = spacing > 0 ? spacing / (m_size * NAFont.EM) : 1;
		}

		public void SetMessage(string msg)
		{
			m_text.text = msg;
		}

		/// <summary>The top-left corner of the block, in screen pixels, and its depth.</summary>
		public void Pos(Vector3 pos)
		{
			m_text.anchor = TextAnchor.UpperLeft;
			m_obj.transform.position = pos;
		}

		/// <summary>Puts the block at the point of the rectangle that the anchor names, anchored there.</summary>
		public void Anchor(NATextMesh.AnchorType anchor, Rect rect)
		{
			Vector2 pos = NATextMesh.AnchorPos(rect, anchor);
			m_obj.transform.position = new Vector3(pos.x, pos.y, m_obj.transform.position.z);
			m_text.anchor = (TextAnchor)anchor;
		}

		public void Visible(bool flg)
		{
			m_obj.SetActive(flg);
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
