using System.Collections.Generic;

/// <summary>
/// The voices of one character from getMast ("voicemst").
/// </summary>
public class VoiceMst {
	public int characterid;
	public List<VoiceList> list;
}
