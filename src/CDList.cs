/// <summary>
/// One drama CD entry ("cdlist").
/// </summary>
public class CDList {
	public string id;
	public string name;
	public string condition;
	public string caption;
	public string image;
	public string ver;
}
