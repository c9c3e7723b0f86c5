/// <summary>
/// The gacha a scene came from (its id).
/// </summary>
public class GachaInfo {
	public string id;
}
