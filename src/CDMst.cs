using System.Collections.Generic;

/// <summary>
/// The drama CDs of one character from getMast ("cdmst").
/// </summary>
public class CDMst {
	public int characterid;
	public List<CDList> list;
}
