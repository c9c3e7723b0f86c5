/// <summary>
/// One edition of a story on sale; a price below listprice is a sale.
/// </summary>
public class SaleTypeList {
	public string label;
	public int listprice;
	public int price;
	//! COMMDefine.SaleType as int
	public int saletype;
}
