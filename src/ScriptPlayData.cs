using System.Collections.Generic;

/// <summary>
/// Where a story script is being played: the script, its chapter, part and branch, the resume
/// point inside it and how it was opened. GameState holds the current one; the script save keeps
/// a copy.
/// </summary>
public class ScriptPlayData {
	public string scriptFile;
	//! 0 = start, 1 = resume from the saved point, 255 = no save
	public byte flg;
	//! ストーリーID
	public string label;
	public byte Heroine;
	public byte Kind;
	public byte No;
	public byte Part;
	public byte Branch;
	//! -1 = playing, 100.. = the ending reached
	public int state;
	public bool finish;
	//! 再開位置
	public byte type;
	public int id;
	public int cnt;
	public int line;
	public byte NextNo;
	public byte NextPart;
	public byte NextBranch;
	public List<string> tagData;
	public bool voiceType;
	public bool ticketType;
	public bool fromMemories;
}
