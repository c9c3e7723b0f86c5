/// <summary>
/// One film entry ("filmlist").
/// </summary>
public class FilmList {
	public string id;
	public string name;
	public string condition;
	public string caption;
	public string image;
	public string ver;
}
