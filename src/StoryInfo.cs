using System.Collections.Generic;

/// <summary>
/// What the player owns of one story and the editions still on sale for it.
/// </summary>
public class StoryInfo {
	//! COMMDefine.StoryPurchase as int
	public int possessiontype;
	//! 販売中の種類 (the scenes pick the layout by the count)
	public List<SaleTypeList> list = new List<SaleTypeList>();
}
