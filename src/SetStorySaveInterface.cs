/*
 * Builds the setStorySave request from the caller's story position, route and finish state.
 * ConvertData reads nothing beyond what the base conversion handles.
 */
using UnityEngine;
using System.Collections;

public class SetStorySaveInterface : NADB {
	// コンストラクタ
	public SetStorySaveInterface() {
	}
	// リリース
	public override void Release() {
		NADebug.Log("SetStorySaveInterface_Release");
	}

	// コマンド作成
	public void Command( string sid, int epno, int ptno, int brno, string stch, bool bFinished, int memories, string route) {
		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING +
						"&sid=" + sid +
						"&epno=" + epno.ToString() +
						"&ptno=" + ptno.ToString() +
						"&brno=" + brno.ToString() +
						"&stch=" + stch +
						"&isrd=" + (bFinished ?"1":"0") +
                        "&clrd=" + memories.ToString() +
						"&route=" + route;
		// bFinished is sent as isrd 1 or 0 and memories as clrd, while sid, stch and route are
		// appended as they are, with no escaping.
		m_command = "setStorySave.privilix?" +cmd;
		
		m_appUrl = string.Empty;
		m_gameUrl = string.Empty;
		m_fileUrl = string.Empty;
	}
	
	// コマンド取得
	public override string Command() {
		return m_command;
	}
	
	// 変換
	public override void ConvertData(Hashtable table) {
		// データをクリアしておく
		Release();
		base.ConvertData(table);
	}
}
