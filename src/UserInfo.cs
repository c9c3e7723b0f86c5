/// <summary>
/// The player's own data from getUser; the scenes change the cached values after a purchase or a
/// reward.
/// </summary>
public class UserInfo {
	public string id;
	public string lastname;
	public string firstname;
	//! 所持金 (silver)
	public int silver;
	public int ticket;
	public int point;
	//! 物語券の枚数
	public int tryalcnt;
	//! 0 = tutorial not done, 2 = prologue finished
	public int tutorialflg;
}
