/// <summary>
/// Product-sale control from getMast ("prodsellctrlmst"); flg 0 stops sales and shows msg.
/// </summary>
public class ProdsellctrlMst {
	public int flg;
	public string msg;
}
