/*
 * Downloads one PNG per banner row in the master data and turns each into a material, through one
 * lazily created shared instance. Load starts every download and installs Wait as the step that
 * Proc runs; the caller keeps calling Proc until EndFlg is true, then checks ErrorFlg. Wait takes
 * the files one at a time in list order, so material n belongs to banner row n.
 */
using UnityEngine;
using System.Collections.Generic;
using PrileLin;

public class CommonBanner
{
	/// <summary>
	/// Step run by each Proc call; it is set to null once the last banner has become a material.
	/// </summary>
	CommonFunc m_mainFunc = null;
	private static CommonBanner m_ins = null;
	private bool m_errorFlg = false;
	int	m_cnt = 0;
	private List<NAFile> m_file = new List<NAFile>();
	private List<Material> m_mat = new List<Material>();
	private bool m_end = true;

	public CommonBanner()
	{}

	// インスタンス取得
	public static CommonBanner Ins()
	{
		if (m_ins == null) m_ins = new CommonBanner();
		return m_ins;
	}

	// データの解放
	public void Release ()
	{
		Clear();
		if (m_ins != null) m_ins = null;
	}

	// データのクリア
	public void Clear()
	{
		m_cnt = 0;
		if(m_mat!=null) m_mat.Clear();
		if(m_file != null)
		{
			for(int i = 0;i < m_file.Count;i++)
			{
				m_file[i].Release();
				m_file[i] = null;
			}
			m_file.Clear();
		}
	}

	public void Load()
	{
		m_end = false;
		m_errorFlg = false;
		for (int i = 0; i < DataBase.Inst().Master().Banner().Count; i++) {
			NAFile file = new NAFile ();
			file.LoadConnect ("http://images.game-portal.example/spn/games/genji/banner/game/" + DataBase.Inst ().Master ().Banner () [i].imagepass + ".png");
			m_file.Add (file);
		}
		m_mainFunc = Wait;
	}
	
	public void Proc()
	{
		if(m_mainFunc != null)
		{
			m_mainFunc();
		}
	}
	
	public bool EndFlg()
	{
		return m_end;
	}
	
	public bool ErrorFlg()
	{
		return m_errorFlg;
	}
	
	/// <summary>
	/// 一括読み込み後のマテリアル取得
	/// </summary>
	/// <returns>Material</returns>
	/// <param name="no">No.</param>
	public Material GetMaterial(int no)
	{
		return m_mat[no];
	}
	
	/// <summary>
	/// ボタン表示用処理
	/// </summary>
	private void Wait()
    {
		// Nothing happens until the current file reports its connection finished, so Proc can be
		// polled every frame.
		if (m_file [m_cnt].ConectState ()) {
			m_end = true;
			Texture2D tex = m_file [m_cnt].GetImageData ();
			// A non-empty error text from the file discards every file and material loaded so far
			// and raises the error flag.
			if (m_file[m_cnt].Error ().CompareTo (string.Empty) != 0) {
				Clear ();
				m_errorFlg = true;
			} else {
				m_mat.Add (m_file [m_cnt].LoadMaterial (tex, false));
				int bannerMax = DataBase.Inst ().Master ().Banner ().Count;
				// When banners remain, m_end goes back to false and the next Proc polls the next
				// file; after the last one Wait stops.
				m_cnt++;
				if (m_cnt < bannerMax) {
					m_end = false;
				} else {
					m_mainFunc = null;
				}
			}
		}
	}
}
