/// <summary>
/// One glossary row from getMast ("worddictionarymst"): a word, or a header row (bWord false) for its initial.
/// </summary>
public class DictionaryMst {
	public string initial;
	public string word;
	public string hiragana;
	public bool bWord;
	public string explanation;
}
