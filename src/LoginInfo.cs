using System.Collections.Generic;

/// <summary>
/// The login bonuses waiting for the player, keyed by their position in the getUser reply.
/// </summary>
public class LoginInfo {
	public Dictionary<int, LoginBonusInfo> list = new Dictionary<int, LoginBonusInfo>();
}
