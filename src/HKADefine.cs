///**************************************************
/// エラー定義ファイル
///**************************************************
/// <summary>
/// The kinds of error a scene records with SetErrorType, and the phase it happened in.
/// </summary>
public static class HKADefine
{
	// エラーの種類
	public enum emErrorType
	{
		NON,		// エラーなし
		NetTexture,	// テクスチャの取得失敗
		NetBinary,	// バイナリの取得失敗
		NetTop,		// サーバー通信の失敗
	}

	// エラーが起きた処理
	public enum emErrorProcType
	{
		Loading,
		IsDone,
		Login,
	}
}
