/*
 * Builds the setName request query from the login uid, ticket, app and data versions, OS and
 * coding values, then the names and invcode. Each name becomes UTF-8 bytes, then hex such as
 * "41-42", then "%41%42"; an empty name gives an empty value, not a lone "%".
 */
using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// Sends the player's names percent-encoded byte by byte; invcode is appended as given, without
/// encoding.
/// </summary>
public class SetNameInterface : NADB {
	// コンストラクタ
	public SetNameInterface() {
	}
	// リリース
	public override void Release() {
		// Holds no reply data of its own, so releasing only logs.
		NADebug.Log("SetNameInterface_Release");
	}

	// コマンド作成
	public void Command(string lastName, string firstName, string invcode) {
		// utf-8で文字コードを取得
		byte[] lastNameUtf8 = System.Text.Encoding.UTF8.GetBytes(lastName);

		// バイト配列を16進数の文字列に変換
		lastName = System.BitConverter.ToString(lastNameUtf8);

		// 16進数文字列のハイフンを、urlエンコードのパーセンテージに変える
		lastName = lastNameUtf8.Length == 0 ? string.Empty : "%" + lastName.Replace("-", "%");

		// utf-8で文字コードを取得
		byte[] firstNameUtf8 = System.Text.Encoding.UTF8.GetBytes(firstName);

		// バイト配列を16進数の文字列に変換
		firstName = System.BitConverter.ToString(firstNameUtf8);

		// 16進数文字列のハイフンを、urlエンコードのパーセンテージに変える
		firstName = firstNameUtf8.Length == 0 ? string.Empty : "%" + firstName.Replace("-", "%");


		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING +
						"&lastname=" + lastName +
						"&firstname=" + firstName +
						"&invcode=" + invcode;
		m_command = "setName.privilix?" +cmd;

		// All three URLs are emptied so that m_command alone describes this request.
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
		// Nothing past the base conversion is read from the reply.
		base.ConvertData(table);
	}
}
