using System.Collections.Generic;

/// <summary>
/// The stories of one story type from getMast ("storymst"), keyed by story id.
/// </summary>
public class StoryMst {
	public int storytype;
	public Dictionary<string, StoryList> storyList;
}
