/// <summary>
/// One movie from getMast ("moviemst").
/// </summary>
public class MovieMst {
	public string id;
	public string name;
	public int characterid;
	public string condition;
	public string caption;
	public string image;
}
