using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Claims a mission reward (kind 0) or a login bonus (kind 1) and keeps what it gave.
/// </summary>
public class RewardInterface : NADB {
	//! 報酬情報
	private RewardInfo m_item;

	// コンストラクタ
	public RewardInterface() {
	}

	// リリース
	public override void Release() {
		m_item = null;
		NADebug.Log("RewardInterface_Release");
	}

	// コマンド作成: kind 0 = mission (no = mission id), kind 1 = login bonus (no = stamp count)
	public void Command(int kind, int no, int bonusid) {
		SetCommand("getReward", "&kind=" + kind + "&no=" + no + "&bonusid=" + bonusid);
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		Release();
		base.ConvertData(table);
		Hashtable item = table["item"] as Hashtable;
		if (item != null) {
			m_item = new RewardInfo();
			m_item.item = new RewardInfo.ItemData();
			m_item.item.itemtype = Convert.ToInt32(item["itemtype"]);
			m_item.item.itemid = item["itemid"].ToString();
			m_item.item.cnt = Convert.ToInt32(item["cnt"]);
			Hashtable user = (Hashtable)table["user"];
			m_item.user = new RewardInfo.UserData();
			m_item.user.ticket = Convert.ToInt32(user["ticket"]);
			m_item.user.point = Convert.ToInt32(user["point"]);
			m_item.update_item_cache = Convert.ToBoolean(table["update_item_cache"]);
		}
	}

	// 報酬情報 (null when the reply had no item)
	public RewardInfo Item() {
		return m_item;
	}
}
