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
		SetCommand("trialRead", "&sid=" + sid + "&epno=" + epno + "&ptno=" + ptno + "&tryalcnt=" + tryalcnt);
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
