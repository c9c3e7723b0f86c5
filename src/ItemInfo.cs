/// <summary>
/// Sale data of an item bought with silver (8 = story tickets).
/// </summary>
public class ItemInfo {
	public int price;
	//! 一回で買える数
	public int sellcnt;
	//! COMMDefine.ItemSale as int
	public int salestate;
	public int selltype;
}
