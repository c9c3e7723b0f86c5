/// <summary>
/// Invite-code control from getMast ("invcodectrlmst"); dispflg 0 hides the invite buttons.
/// </summary>
public class InvcodeMstr {
	public int dispflg;
	public string msg;
}
