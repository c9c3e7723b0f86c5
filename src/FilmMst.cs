using System.Collections.Generic;

/// <summary>
/// The films of one character from getMast ("filmmst").
/// </summary>
public class FilmMst {
	public int characterid;
	public List<FilmList> list;
}
