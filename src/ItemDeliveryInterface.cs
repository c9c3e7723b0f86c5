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
		SetCommand("itemDelivery", "&tid=" + transactionId);
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		Release();
		base.ConvertData(table);
	}
}
