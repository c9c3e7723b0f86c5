///**************************************************
/// 通信定義ファイル
///**************************************************
/// <summary>
/// The client values every server command sends as "&amp;os=" and "&amp;s=".
/// </summary>
public static class DBGDefine
{
	/// <summary>
	/// The OS code: 2 is Android, the code Hanoi.Orange also reports for the editor
	/// (1 is iOS).
	/// </summary>
	public const int OS = 2;

	/// <summary>Sent as "&amp;s="; no line of the game gives another value.</summary>
	public const int CODING = 0;
}
