/// <summary>
/// A cleared mission whose reward is not yet taken.
/// </summary>
public class ClearInfo {
	//! ミッションID
	public int id;
}
