using UnityEngine;
using System.Collections;

/// <summary>
/// Reports a story read to its end: the ending state for story and main-volume types, the
/// chapter count for the others. The reply carries nothing beyond what the base reads.
/// </summary>
public class StoryReadInterface : NADB {
	// コンストラクタ
	public StoryReadInterface() {
	}

	// リリース
	public override void Release() {
		NADebug.Log("StoryReadInterface_Release");
	}

	// コマンド作成
	public void Command(string sid, int state) {
		SetCommand("storyRead", "&sid=" + sid + "&state=" + state);
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		Release();
		base.ConvertData(table);
	}
}
