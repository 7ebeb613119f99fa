/// <summary>Words the chat check lets through (Resources Data/glo_WordingOK), by word.</summary>
public class WordOKData : MasterTable<WordOKData, WordOKElement>
{
}

public class WordOKElement
{
	public string word;
}
