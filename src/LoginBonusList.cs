/// <summary>
/// One stamp's bonus of a login bonus round.
/// </summary>
public class LoginBonusList {
	public int stampcnt;
	public int bonusid;
	public string icon;
}
