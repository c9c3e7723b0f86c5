using System.Collections.Generic;

/// <summary>
/// One login bonus round from getMast ("loginbonusmst").
/// </summary>
public class LoginBonusMst {
	public int round;
	public int roundsize;
	public string desc;
	public string image;
	public string campaign;
	public string stillid;
	public List<LoginBonusList> bounus;
	public List<LoginBonusOpenList> bonusopen;
}
