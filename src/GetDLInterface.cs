using UnityEngine;
using System.Collections;

/// <summary>
/// Asks the server where a download pack is (3 = film, 4 = voice, 5 = drama CD) and which version
/// it has.
/// </summary>
public class GetDLInterface : NADB {
	//! ダウンロードURL
	private string m_url = string.Empty;
	//! バージョン
	private string m_ver = string.Empty;

	// コンストラクタ
	public GetDLInterface() {
	}

	// リリース
	public override void Release() {
		m_url = string.Empty;
		m_ver = string.Empty;
		NADebug.Log("GetDLInterface_Release");
	}

	// コマンド作成
	public void Command(int type, string name) {
		SetCommand("getDL", "&type=" + type + "&name=" + name);
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		Release();
		base.ConvertData(table);
		if (ErrorCode() != 0) {
			return;
		}
		m_url = table["url"].ToString();
		m_ver = table["ver"].ToString();
	}

	// ダウンロードURL (the zip pack)
	public string Url() {
		return m_url;
	}

	// バージョン
	public string Ver() {
		return m_ver;
	}
}
