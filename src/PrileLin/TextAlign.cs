namespace PrileLin
{
	/// <summary>
	/// Line alignment of a text. The numbers are those of UnityEngine.TextAlignment, and every align
	/// value the game passes as an int (NATextMesh.Alignment_Type, emAlign, AlignType,
	/// NSDefine.align, 0/1) is one of them.
	/// </summary>
	public enum TextAlign
	{
		Left,
		Center,
		Right,
	}
}
