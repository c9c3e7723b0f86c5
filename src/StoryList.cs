/// <summary>
/// One story of the master ("storylist"); label 1/2/3 tells a front or back half.
/// </summary>
public class StoryList {
	public string id;
	public string scriptfile;
	public int label;
	public int chapterinit;
	public int chaptercnt;
	public int partcnt;
	public int seq;
	public string title;
	public string text;
	public string caption;
	public string icon;
	public string image;
	public int newflg;
	public string ver;
}
