/// <summary>The account's data area on the server, for the old offline sign-in (NetManager.partition).</summary>
public class NetPartition
{
	public string ServerURL;
	public string accountToken { get; private set; }

	public void SetAccountToken(string token)
	{
		accountToken = token;
	}
}
