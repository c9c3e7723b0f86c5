using UnityEngine;

namespace PrileLin
{
	/// <summary>
	/// A button: a mesh (its GameObject tagged "button=&lt;id&gt;", the id being GetVarInt) and a
	/// label text over it. Proc runs the touch rule of ButtonBase each frame: a press inside calls
	/// the tap callback, the release of that press inside calls the button callback. A hidden or
	/// invalid button takes no touches: SetValid(true) makes the button invalid (it shows its NG
	/// look if it has one), SetValid(false) valid again.
	/// </summary>
	public class NAButton : ButtonBase
	{
		/// <summary>Looks by ButtonType number (ButtonBase.ButtonType).</summary>
		public enum Type
		{
			Off = (int)ButtonBase.ButtonType.DEFAULT,
			On = (int)ButtonBase.ButtonType.ON,
		}

		public enum emType
		{
			/// <summary>The tap look shows while pressed.</summary>
			Effect = (int)ButtonBase.ButtonType.DEFAULT,
		}

		NAMesh m_mesh;
		NATextMesh m_text;
		Rect m_uvTap;
		Rect m_uvOff;
		Rect m_uvNG;
		bool m_ng;
		int m_type;
		bool m_animLock;
		bool m_lock;
		int m_var;
		Vector2 m_defaultPos;
		NATextMesh.AnchorType m_textAnchor = NATextMesh.AnchorType.CENTER_MID;
		Vector2 m_textOffset;
		NAButtonFunc m_tapFunc;
		NAButtonFunc m_buttonFunc;

		/// <summary>
		/// Makes the button at the screen pixel with its label: tapUV is the texture rectangle shown
		/// while pressed, offUV the one shown otherwise (and the button's size).
		/// </summary>
		public void NAButtonTap(string text, Material mat, Vector2 pos, Rect tapUV, Rect offUV, NAButtonFunc tapFunc, NAButtonFunc buttonFunc)
		{
			Create("NAButton", mat, new Rect(pos.x, pos.y, offUV.width, offUV.height));
			m_uvTap = tapUV;
			m_uvOff = offUV;
			m_mesh.UV(offUV);
			m_tapFunc = tapFunc;
			m_buttonFunc = buttonFunc;
			TextDraw(text);
		}

		/// <summary>Makes the button from a layout part: its texture shown whole in every look.</summary>
		internal void Create(string name, Material mat, Rect rect)
		{
			m_mesh = new NAMesh();
			m_mesh.m_obj.name = name;
			m_mesh.SetMesh(mat, rect.width, rect.height);
			m_mesh.Pos(new Vector2(rect.x, rect.y));
			m_uvTap = m_uvOff = m_mesh.UV();
			m_defaultPos = new Vector2(rect.x, rect.y);
			m_text = new NATextMesh();
			m_text.m_obj.name = name;
			m_text.Align(PrileLin.TextAlign.Center);
			TextPlace();
			SetVarInt(m_var);
		}

		/// <summary>The texture rectangle shown while the button is invalid.</summary>
		public void ButtonNG(Rect uv)
		{
			m_uvNG = uv;
			m_ng = true;
		}

		public void SetVarInt(int value)
		{
			m_var = value;
			if (m_mesh != null)
			{
				m_mesh.m_obj.tag = "button=" + value;
			}
		}

		public int GetVarInt()
		{
			return m_var;
		}

		/// <summary>The callback for a press that begins on the button.</summary>
		public void TapCallBack(NAButtonFunc func)
		{
			m_tapFunc = func;
		}

		internal void ButtonCallBack(NAButtonFunc func)
		{
			m_buttonFunc = func;
		}

		/// <summary>True: the button takes no touches; false: it takes them again.</summary>
		public void SetValid(bool flg)
		{
			m_lock = flg;
			if (flg)
			{
				m_touch = false;
			}
			Look();
		}

		/// <summary>The look (ButtonBase.ButtonType number).</summary>
		public void ButtonType(int type)
		{
			m_type = type;
			Look();
		}

		/// <summary>True: a press does not change the look.</summary>
		public void AnimLock(bool flg)
		{
			m_animLock = flg;
		}

		public void Visible(bool flg)
		{
			m_mesh.Visible(flg);
			m_text.Visible(flg);
		}

		public void SetPos(Vector2 pos)
		{
			m_mesh.Pos(pos);
			TextPlace();
		}

		public void SetDefaultPos()
		{
			SetPos(m_defaultPos);
		}

		/// <summary>Moves the button by the offset from where it was made.</summary>
		public void SetOffset(Vector2 offset)
		{
			SetPos(m_defaultPos + offset);
		}

		public void PosZ(float z)
		{
			m_mesh.PosZ(z);
			m_text.PosZ(z);
		}

		public void Parent(GameObject parent)
		{
			m_mesh.Parent(parent);
			m_text.Parent(parent);
		}

		public NAMesh GetMesh()
		{
			return m_mesh;
		}

		public void ChangeMaterial(Material mat)
		{
			m_mesh.ChangeMaterial(mat);
		}

		public void TextDraw(string text)
		{
			m_text.Draw(text);
		}

		public void TextClear()
		{
			m_text.Draw(string.Empty);
		}

		public void TextColor(int no)
		{
			m_text.ColorNo(no);
		}

		public void TextFontSize(float size)
		{
			m_text.FontSize(size);
		}

		public void TextAlign(int align)
		{
			m_text.Align(align);
		}

		public void TextAlign(NATextMesh.AlignType align)
		{
			m_text.Align((int)align);
		}

		public void TextScale(Vector2 scale)
		{
			m_text.m_obj.transform.localScale = new Vector3(scale.x, scale.y, 1);
		}

		/// <summary>The point of the button the label is anchored at.</summary>
		public void setAnchor(NATextMesh.AnchorType anchor)
		{
			m_textAnchor = anchor;
			TextPlace();
		}

		public void SetTextOffset(Vector2 offset)
		{
			m_textOffset = offset;
			TextPlace();
		}

		public void Proc()
		{
			if (m_mesh == null)
			{
				return;
			}
			TouchState touch = TouchState.NONE;
			if (!m_lock && m_mesh.m_obj != null && m_mesh.m_obj.activeInHierarchy)
			{
				touch = TouchCheck(m_mesh.ScreenRect());
			}
			else
			{
				m_touch = false;
			}
			Look();
			if (touch == TouchState.PRESS && m_tapFunc != null)
			{
				m_tapFunc(this);
			}
			else if (touch == TouchState.RELEASE && m_buttonFunc != null)
			{
				m_buttonFunc(this);
			}
		}

		public void Release()
		{
			if (m_mesh != null)
			{
				m_mesh.Release();
				m_text.Release();
				m_mesh = null;
				m_text = null;
			}
		}

		void Look()
		{
			Rect uv = m_uvOff;
			if (m_ng && (m_lock || m_type == (int)ButtonBase.ButtonType.NG))
			{
				uv = m_uvNG;
			}
			else if (m_type == (int)ButtonBase.ButtonType.ON || (m_touch && !m_animLock))
			{
				uv = m_uvTap;
			}
			m_mesh.UV(uv);
		}

		void TextPlace()
		{
			Rect rect = m_mesh.ScreenRect();
			m_text.setPosition(rect.x + m_textOffset.x, rect.y + m_textOffset.y, rect.width, rect.height, m_textAnchor);
		}
	}
}
