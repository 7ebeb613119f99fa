// Stands in for the XignCode anti-cheat SDK as the game calls it: plain, no protection module runs, so the
// cookie it answers a server seed with is empty.
public class XignCode
{
	static readonly XignCode mInstance = new XignCode();

	public static XignCode Instance
	{
		get { return mInstance; }
	}

	public string GetCookieCode(string seed)
	{
		return string.Empty;
	}
}
