/// <summary>
/// One still entry ("stilllist").
/// </summary>
public class StillList {
	public string id;
	public string name;
	public string condition;
	public string caption;
	public string image;
	public string ver;
}
