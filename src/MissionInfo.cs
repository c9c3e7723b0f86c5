using System.Collections.Generic;

/// <summary>
/// One open mission from getUser and the rewards its dialog shows.
/// </summary>
public class MissionInfo {
	/// <summary>One reward of a mission.</summary>
	public class RewardData {
		public string title;
		public string caption1;
		public string caption2;
		public string url;
		public string image;
	}

	public List<RewardData> rewardList = new List<RewardData>();
	/// <summary>The story part whose reading clears the mission (empty when none).</summary>
	public string storyid = "";
	public string chapter = "";
	public string part = "";

	// リリース
	public void Release() {
		if (rewardList != null) {
			rewardList.Clear();
			rewardList = null;
		}
	}
}
