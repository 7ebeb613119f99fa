// Stands in for the obfuscator's hidden-string table reached as MessageDB.Instance.sea(id) (the
// windows' prefab paths). Nothing is decoded: each id gives back its decimal text, so distinct
// ids stay distinct.
public class MessageDB
{
	public static readonly MessageDB Instance = new MessageDB();

	public string sea(int id)
	{
		return id.ToString();
	}
}
