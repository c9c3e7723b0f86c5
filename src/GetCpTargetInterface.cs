using UnityEngine;
using System.Collections;

/// <summary>
/// Enters the player for the current campaign before its page opens. The reply carries nothing
/// beyond what the base reads.
/// </summary>
public class GetCpTargetInterface : NADB {
	// コンストラクタ
	public GetCpTargetInterface() {
	}

	// リリース
	public override void Release() {
		NADebug.Log("GetCpTargetInterface_Release");
	}

	// コマンド作成
	public void Command(int no) {
		SetCommand("getCpTarget", "&kind=" + no);
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		Release();
		base.ConvertData(table);
	}
}
