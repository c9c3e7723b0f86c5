/// <summary>
/// One "miteru" entry from getMast ("miterumst").
/// </summary>
public class MiteruMst {
	public string id;
	public string name;
	public int characterid;
	public string condition;
	public string caption;
	public string image;
}
