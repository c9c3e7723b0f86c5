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
		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING +
						"&itemid=" + itemid +
						"&selltype=" + selltype;
		m_command = "buyItem.privilix?" +cmd;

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
