/// <summary>
/// Where a stamp of a login bonus round opens.
/// </summary>
public class LoginBonusOpenList {
	public int stampcnt;
	public int openposition;
}
