/// <summary>
/// One character from getMast ("charactermst").
/// </summary>
public class CharacterMst {
	public int id;
	public string name;
	public string collectionimg;
}
