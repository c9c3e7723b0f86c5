/// <summary>
/// The urgent notice from getMast ("urgentinfo").
/// </summary>
public class UrgentInfoMst {
	public int id;
	public string data;
	public string title;
	public string caption;
	public string url;
}
