using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Buys an item (8 = story tickets) with silver; the reply gives the number of tickets bought.
/// </summary>
public class BuyItemInterface : NADB {
	//! 購入した物語券の枚数
	private int m_tryalcnt;

	// コンストラクタ
	public BuyItemInterface() {
	}

	// リリース
	public override void Release() {
		m_tryalcnt = 0;
		NADebug.Log("BuyItemInterface_Release");
	}

	// コマンド作成
	public void Command(int itemid, int selltype) {
		SetCommand("buyItem", "&itemid=" + itemid + "&selltype=" + selltype);
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		Release();
		base.ConvertData(table);
		if (ErrorCode() != 0) {
			return;
		}
		m_tryalcnt = Convert.ToInt32(table["tryalcnt"]);
	}

	// 購入した物語券の枚数
	public int tryalcnt() {
		return m_tryalcnt;
	}
}
