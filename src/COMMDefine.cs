///**************************************************
/// 共通定義ファイル
///**************************************************
/// <summary>
/// The story, sale and fade numbers the game shares with the server's master data, and the
/// tables that name script files, voice folders, gold packs and pinned textures.
/// </summary>
public static class COMMDefine
{
	/// <summary>
	/// Story types: the master's storymst "storytype" numbers. Prologue to Mini follow the two
	/// digits after "GJ_ST" in the story ids (00 prologue, 01 main volume, 04 extra, 05 mini), and
	/// 1 to 4 the order of the story rows in TEXTDefine. None is the type of an unknown story.
	/// </summary>
	public enum StoryType
	{
		None = -1,
		Prologue = 0,
		MainVolume = 1,
		Epilogue = 2,
		Sequel = 3,
		Extra = 4,
		Mini = 5,
		Sample = 6,
		Story = 7,
	}

	/// <summary>What the player owns of a story: the server's "possessiontype".</summary>
	public enum StoryPurchase
	{
		None = 0,		// 未購入
		VoiceOn = 1,	// ボイス付き購入
		VoiceOff = 2,	// ボイスなし購入
		TicketOn = 3,	// 物語券で読む
	}

	/// <summary>The same "possessiontype" as StoryPurchase, as the memories screen names it.</summary>
	public enum StoryHave
	{
		Voice = (int)StoryPurchase.VoiceOn,
		Torr = (int)StoryPurchase.VoiceOff,
	}

	/// <summary>A sale entry's "saletype": the ticket read is sold as the TicketOn possession.</summary>
	public enum SaleType
	{
		TRYAL = (int)StoryPurchase.TicketOn,
	}

	/// <summary>An item's "salestate": 1 while it is on sale.</summary>
	public enum ItemSale
	{
		SALE = 1,
	}

	/// <summary>A story's "label": Final (3) is the second half, which holds the last chapter.</summary>
	public enum ScriptProgress
	{
		Final = 3,
	}

	/// <summary>Fade styles; Normal fades at the fade's own speed.</summary>
	public enum FadeType
	{
		Normal = 0,
	}

	/// <summary>
	/// Character codes of the script files, indexed by ScriptPlayData.Heroine. With ScriptKind they
	/// are the pairs of TestScript's file-id table, in its order; each is also the folder name
	/// under "script/" and "sound/voice/".
	/// </summary>
	public static readonly string[] ScriptChara = new string[] {
		"GRP", "YKR", "AOI", "RKJ", "TKY", "YUG", "TTJ", "YMT", "NRKZAO", "YUFKNG", "STK",
	};

	/// <summary>
	/// Kind codes of the script files, indexed by ScriptPlayData.Kind: prologue, main story (index 1),
	/// mini stories, and the extra stories, whose kind is five letters.
	/// </summary>
	public static readonly string[] ScriptKind = new string[] {
		"PRL", "HON", "MIN",
		"BAN01", "BAN02", "BAN03", "BAN04", "BAN05", "BAN06", "BAN07", "BAN08", "BAN09", "BAN10",
		"BAN11", "BAN12", "BAN13", "BAN14", "BAN15", "BAN16", "BAN17", "BAN18", "BAN19", "BAN20",
		"BAN21", "BAN22", "BAN23", "BAN24", "BAN25", "BAN26", "BAN27", "BAN28", "BAN29", "BAN30",
	};

	/// <summary>
	/// Route suffixes, indexed by the branch (0 to 4, as the memories screen probes): branch 0 has
	/// none, so an unbranched file is "YKRHON_01_01"; a route ending gives "YKRHON_10_01B" and
	/// "ルートB".
	/// </summary>
	public static readonly string[] ScriptType = new string[] {
		"", "A", "B", "C", "D",
	};

	/// <summary>
	/// Voice folder suffixes, indexed by the story's label (0 to 3): the voices of a story are in
	/// "sound/voice/&lt;chara&gt;/&lt;kind&gt;&lt;suffix&gt;", so the two halves of a story have
	/// their own folders ("HON1", "HON3").
	/// </summary>
	public static readonly string[] ScriptVoiceFolder = new string[] {
		"", "1", "2", "3",
	};

	/// <summary>Gold and yen price of the five packs of the gold shop (buttons 27 to 31) until the store's product list replaces them.</summary>
	public static readonly int[] PRICE_LIST = new int[] {
		100, 300, 500, 1000, 3000,
	};

	/// <summary>Textures kept loaded (path under Resources, without extension): the common atlas.</summary>
	public static readonly string[] TEX_PATH_LIST = new string[] {
		"Texture/Common/common",
	};
}
