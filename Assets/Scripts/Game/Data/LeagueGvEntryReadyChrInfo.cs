/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class LeagueGvEntryReadyChrInfo
{
	public int job_no;
	public int level;
	public int character_no;
	public string name;
}
