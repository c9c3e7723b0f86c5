/// <summary>
/// One notice from getMast ("normalinfo").
/// </summary>
public class InfomationMst {
	public int id;
	public string data;
	public string title;
	public string caption;
	public string url;
}
