using System.Collections.Generic;

/// <summary>
/// One gacha from getMast ("gachamst").
/// </summary>
public class GachaMst {
	/// <summary>
	/// The gacha's id from its master entry.
	/// </summary>
	public string gachaid;
	public int seq;
	public string name;
	public string caption;
	public int allcnt;
	public int point;
	public string icon;
	public string imagepass;
	public long startdt;
	public long enddt;
	public int newflg;
	/// <summary>
	/// The items listed under this gacha in the same master entry.
	/// </summary>
	public List<GachaItemList> itemlist;
}
