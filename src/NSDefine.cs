///**************************************************
/// 描画定義ファイル
///**************************************************
// The lower-case enum names are the ones the game uses.
#pragma warning disable CS8981

/// <summary>
/// Short names for the colour, align, anchor and button-look numbers that the text meshes and
/// buttons take as ints. Each is the number the framework's own enum gives, so every spelling the
/// game uses means the same thing.
/// </summary>
public static class NSDefine
{
	// 文字色
	public enum color
	{
		BLACK = (int)PrileLin.NAFont.Color0.Black,
	}

	// 行揃え
	public enum align
	{
		LEFT = (int)PrileLin.TextAlign.Left,
		CENTER = (int)PrileLin.TextAlign.Center,
	}

	// 基準点
	public enum anchor
	{
		LE = (int)PrileLin.NATextMesh.Anchor_Type.LEFT,
	}

	// ボタンの見た目
	public enum button
	{
		/// <summary>Shows the tap look while pressed.</summary>
		NORMAL_FLAT = (int)PrileLin.ButtonBase.ButtonType.DEFAULT,
		/// <summary>Keeps the unusable look; given together with SetValid(true).</summary>
		NORMAL_UP_FLAT = (int)PrileLin.ButtonBase.ButtonType.NG,
	}
}
