using UnityEngine;

namespace PrileLin
{
	/// <summary>
	/// A textured rectangle: a GameObject with a MeshRenderer whose material holds the texture.
	/// Its transform.position is the top-left screen pixel and its localScale the drawn size in
	/// pixels, which is the mesh size times the scale factor (Scale). UV is the rectangle of the
	/// texture shown, in texture pixels.
	/// </summary>
	public class NAMesh
	{
		/// <summary>Text colour numbers (NAFont's).</summary>
		public enum TextColor
		{
			BLACK = (int)NAFont.Color0.Black,
		}

		internal GameObject m_obj;
		MeshRenderer m_renderer;
		Rect m_uv;
		Vector2 m_size;
		Vector2 m_scale = Vector2.one;

		public NAMesh()
		{
			m_obj = new GameObject("NAMesh");
			m_renderer = m_obj.AddComponent<MeshRenderer>();
		}

		/// <summary>Gives the mesh its material and size; the UV shows the texture from its corner.</summary>
		public void SetMesh(Material mat, float width, float height)
		{
			m_renderer.material = mat;
			m_uv = new Rect(0, 0, width, height);
			Size(m_uv);
		}

		public Rect UV()
		{
			return m_uv;
		}

		public void UV(Rect uv)
		{
			m_uv = uv;
		}

		/// <summary>Sets the mesh size from the rectangle's width and height.</summary>
		public void Size(Rect rect)
		{
			m_size = new Vector2(rect.width, rect.height);
			m_obj.transform.localScale = new Vector3(m_size.x * m_scale.x, m_size.y * m_scale.y, 1);
		}

		public Vector2 Scale()
		{
			return m_scale;
		}

		/// <summary>Sets the scale factor of the mesh size.</summary>
		public void Scale(Vector2 scale)
		{
			m_scale = scale;
			Size(new Rect(0, 0, m_size.x, m_size.y));
		}

		public Vector2 Pos()
		{
			return m_obj.transform.position;
		}

		/// <summary>Moves the top-left corner to the screen pixel; the depth stays.</summary>
		public void Pos(Vector2 pos)
		{
			m_obj.transform.position = new Vector3(pos.x, pos.y, m_obj.transform.position.z);
		}

		public float PosZ()
		{
			return m_obj.transform.localPosition.z;
		}

		public void PosZ(float z)
		{
			Vector3 p = m_obj.transform.localPosition;
			m_obj.transform.localPosition = new Vector3(p.x, p.y, z);
		}

		/// <summary>Hangs the mesh under the object; it keeps its place on the screen.</summary>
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

		public void ChangeMaterial(Material mat)
		{
			m_renderer.material = mat;
		}

		public void Release()
		{
			if (m_obj != null)
			{
				Object.Destroy(m_obj);
				m_obj = null;
			}
		}

		/// <summary>The drawn rectangle in screen pixels.</summary>
		internal Rect ScreenRect()
		{
			Vector3 p = m_obj.transform.position;
			Vector3 s = m_obj.transform.localScale;
			return new Rect(p.x, p.y, s.x, s.y);
		}
	}
}
