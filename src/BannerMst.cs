/// <summary>
/// One banner from getMast ("bannerinfo"); no is its display slot.
/// </summary>
public class BannerMst {
	public int no;
	public int position;
	public string id;
	public string imagepass;
	public int transitionno;
	public string extraprm;
}
