/// <summary>
/// What a reward claim gave: the item, the player's new ticket and point totals, and whether the
/// local item count is to be raised.
/// </summary>
public class RewardInfo {
	/// <summary>The item given.</summary>
	public class ItemData {
		//! 7 = ticket or point total, 8 = story tickets (cnt added)
		public int itemtype;
		public string itemid;
		public int cnt;
	}

	/// <summary>The player's totals after the claim.</summary>
	public class UserData {
		public int ticket;
		public int point;
	}

	public ItemData item;
	public UserData user;
	public bool update_item_cache;
}
