using UnityEngine;
using System.Collections;

/// <summary>
/// Reports a download pack saved on the device. The reply carries nothing beyond what the base
/// reads.
/// </summary>
public class CompleteInterface : NADB {
	// コンストラクタ
	public CompleteInterface() {
	}

	// リリース
	public override void Release() {
		NADebug.Log("CompleteInterface_Release");
	}

	// コマンド作成
	public void Command(int type, string name) {
		SetCommand("completeDL", "&type=" + type + "&name=" + name);
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		Release();
		base.ConvertData(table);
	}
}
