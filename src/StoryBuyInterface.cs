using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Buys a story edition (voiced, unvoiced or with a ticket) with silver; the reply gives the new
/// silver, the new possession and the sale entry left for the story.
/// </summary>
public class StoryBuyInterface : NADB {
	/// <summary>What the server answered to a story purchase.</summary>
	public class StoryBuyReturnValue {
		public int silver;
		//! -1 = unchanged
		public int possessiontype;
		//! -1 = no sale entry left
		public int selltype;
		//! -1 = no sale entry left
		public int price;
		public string label;
		public int listprice;
		//! クリアしたミッションID (null when the reply has none)
		public List<int> missionIDList;
	}

	//! 購入結果
	private StoryBuyReturnValue m_param;

	// コンストラクタ
	public StoryBuyInterface() {
	}

	// リリース
	public override void Release() {
		m_param = null;
		NADebug.Log("StoryBuyInterface_Release");
	}

	// コマンド作成
	public void Command(string sid, int saletype) {
		SetCommand("storyBuy", "&sid=" + sid + "&saletype=" + saletype);
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		Release();
		base.ConvertData(table);
		if (ErrorCode() != 0) {
			return;
		}
		m_param = new StoryBuyReturnValue();
		m_param.silver = Convert.ToInt32(table["silver"]);
		m_param.possessiontype = Convert.ToInt32(table["possessiontype"]);
		m_param.selltype = Convert.ToInt32(table["selltype"]);
		m_param.price = Convert.ToInt32(table["price"]);
		m_param.label = table["label"].ToString();
		m_param.listprice = Convert.ToInt32(table["listprice"]);
		ArrayList mission = table["missionidlist"] as ArrayList;
		if (mission != null) {
			m_param.missionIDList = new List<int>();
			foreach (object id in mission) {
				m_param.missionIDList.Add(Convert.ToInt32(id));
			}
		}
	}

	// 購入結果
	public StoryBuyReturnValue Param() {
		return m_param;
	}
}
