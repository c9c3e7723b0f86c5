/// <summary>
/// One item a gacha can give ("itemlist").
/// </summary>
public class GachaItemList {
	public int itemType;
	public string itemID;
	public string itemImage;
	public string caption;
}
