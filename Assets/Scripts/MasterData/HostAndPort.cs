/// <summary>A server address: host name or IP and port.</summary>
public struct HostAndPort
{
	public string host;
	public int port;

	public HostAndPort(string host, int port)
	{
		this.host = host;
		this.port = port;
	}

	public string Host
	{
		get { return host; }
	}

	public int Port
	{
		get { return port; }
	}

	public override string ToString()
	{
		return host + ":" + port;
	}
}
