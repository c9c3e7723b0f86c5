/// <summary>
/// One login bonus: the stamp it is claimed with and the text its dialog shows.
/// </summary>
public class LoginBonusInfo {
	public int stampcnt;
	public int bonusid;
	public string title;
	public string caption1;
	public string caption2;
	public string charaimg;
}
