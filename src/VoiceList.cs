/// <summary>
/// One voice entry ("voicelist").
/// </summary>
public class VoiceList {
	public string id;
	public string name;
	public string condition;
	public string caption;
	public string image;
	public string ver;
}
