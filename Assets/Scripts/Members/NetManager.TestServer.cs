
public partial class NetManager
{
	/// <summary>Connected to a development (test) server; requests that differ there send it.</summary>
	public bool is_testserver
	{
		get { return GameSystemBase.isDevelopServer; }
	}
}
