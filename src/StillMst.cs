using System.Collections.Generic;

/// <summary>
/// The stills of one character from getMast ("stillmst").
/// </summary>
public class StillMst {
	public int characterid;
	public List<StillList> list;
}
