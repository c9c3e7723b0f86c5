/*
 * Builds the setAddress request that sends a mail address and a mail-magazine flag. ConvertData
 * reads nothing beyond what the base conversion handles.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class SetAddressInterface : NADB {
	// コンストラクタ
	public SetAddressInterface() {
	}
	// リリース
	public override void Release() {
		NADebug.Log("SetAddressInterface_Release");
	}

	// コマンド作成
	public void Command(string mailAdress, int mailMagazineFlg) {
		// Every UTF-8 byte becomes %XX, so for "a@b" the bytes 61-40-62 become "%61%40%62". A null
		// or empty address skips the encoding and is appended as it is.
		if (!string.IsNullOrEmpty(mailAdress)) {
			// utf-8で文字コードを取得
			byte[] utf8 = System.Text.Encoding.UTF8.GetBytes(mailAdress);


			// バイト配列を16進数の文字列に変換
			mailAdress = System.BitConverter.ToString(utf8);

			// 16進数文字列のハイフンを、urlエンコードのパーセンテージに変える
			mailAdress = "%" + mailAdress.Replace("-", "%");
		}

		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING +
						"&address=" + mailAdress +
						"&magflg=" + mailMagazineFlg;
		m_command = "setAddress.privilix?" +cmd;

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
		// データをクリアしておく
		Release();
		base.ConvertData(table);
	}
}
