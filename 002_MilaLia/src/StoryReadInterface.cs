using UnityEngine;
using System.Collections;

/// <summary>
/// Reports a story read to its end: the ending state for story and main-volume types, the
/// chapter count for the others. The reply carries nothing beyond what the base reads.
/// </summary>
public class StoryReadInterface : NADB {
	// コンストラクタ
	public StoryReadInterface() {
	}

	// リリース
	public override void Release() {
		NADebug.Log("StoryReadInterface_Release");
	}

	// コマンド作成
	public void Command(string sid, int state) {
		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING +
						"&sid=" + sid +
						"&state=" + state;
		m_command = "storyRead.privilix?" +cmd;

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
		Release();
		base.ConvertData(table);
	}
}
