/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class PvpCountResultScore
{
	public int kill;
	public int total_play;
	public int death;
	public int day_play;
	public int win;
}
