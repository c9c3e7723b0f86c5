using UnityEngine;
using System.Collections;

/// <summary>
/// Asks the server to deliver the silver of a store purchase, named by its transaction id. The
/// reply carries nothing beyond what the base reads.
/// </summary>
public class ItemDeliveryInterface : NADB {
	// コンストラクタ
	public ItemDeliveryInterface() {
	}

	// リリース
	public override void Release() {
		NADebug.Log("ItemDeliveryInterface_Release");
	}

	// コマンド作成
	public void Command(long transactionId) {
		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING +
						"&tid=" + transactionId;
		m_command = "itemDelivery.privilix?" +cmd;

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
