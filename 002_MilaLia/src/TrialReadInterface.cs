using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Reports a chapter read with a story ticket, with the tickets left; the reply lists the missions
/// this cleared.
/// </summary>
public class TrialReadInterface : NADB {
	//! クリアしたミッションID (null when the reply has none)
	public List<int> missionIDList;

	// コンストラクタ
	public TrialReadInterface() {
	}

	// リリース
	public override void Release() {
		if (missionIDList != null) {
			missionIDList.Clear();
			missionIDList = null;
		}
		NADebug.Log("TrialReadInterface_Release");
	}

	// コマンド作成
	public void Command(string sid, int epno, int ptno, int tryalcnt) {
		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING +
						"&sid=" + sid +
						"&epno=" + epno +
						"&ptno=" + ptno +
						"&tryalcnt=" + tryalcnt;
		m_command = "trialRead.privilix?" +cmd;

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
		ArrayList mission = table["missionidlist"] as ArrayList;
		if (mission != null) {
			missionIDList = new List<int>();
			foreach (object id in mission) {
				missionIDList.Add(Convert.ToInt32(id));
			}
		}
	}
}
