/// <summary>
/// One loading tip from getMast ("tipsmst").
/// </summary>
public class TipsMst {
	public int tipsid;
	public string caption;
}
