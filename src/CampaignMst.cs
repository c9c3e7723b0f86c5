/// <summary>
/// The campaign text from getMast ("campaigninfo").
/// </summary>
public class CampaignMst {
	public string caption;
}
