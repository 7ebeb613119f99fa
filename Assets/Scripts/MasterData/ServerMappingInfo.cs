using System;
using System.Collections.Generic;

/// <summary>One game server of a server group (GlobalResourceLoader.CreateServerMappingList).</summary>
public class ServerMappingInfo
{
	public int serverGroupNo;
	public string connect_url;
	public int connection_port;
	public bool is_title_server;

	public ServerMappingInfo()
	{
	}

	public ServerMappingInfo(int serverGroupNo, string connect_url, int connection_port, bool is_title_server)
	{
		this.serverGroupNo = serverGroupNo;
		this.connect_url = connect_url;
		this.connection_port = connection_port;
		this.is_title_server = is_title_server;
	}

	public HostAndPort HostAndPort
	{
		get { return new HostAndPort(connect_url, connection_port); }
	}
}

/// <summary>The servers a client may connect to.</summary>
public class ServerMappingInfoList : List<ServerMappingInfo>
{
	private static readonly Random random = new Random();

	public ServerMappingInfoList()
	{
	}

	public ServerMappingInfoList(IEnumerable<ServerMappingInfo> servers) : base(servers)
	{
	}

	/// <summary>Every server's address, in list order.</summary>
	public HostAndPort[] hosts
	{
		get { return ConvertAll(info => info.HostAndPort).ToArray(); }
	}

	/// <summary>The title servers' addresses, shuffled when asked.</summary>
	public HostAndPort[] GetTitleServerHostArray(bool shuffle)
	{
		var hosts = FindAll(info => info.is_title_server).ConvertAll(info => info.HostAndPort);
		if (shuffle)
		{
			for (int i = hosts.Count - 1; i > 0; i--)
			{
				int j = random.Next(i + 1);
				HostAndPort swap = hosts[i];
				hosts[i] = hosts[j];
				hosts[j] = swap;
			}
		}
		return hosts.ToArray();
	}

	/// <summary>A title server picked at random (default when there is none).</summary>
	public HostAndPort GetTitleServerHostRandom()
	{
		HostAndPort[] hosts = GetTitleServerHostArray(false);
		return hosts.Length == 0 ? default(HostAndPort) : hosts[random.Next(hosts.Length)];
	}

	/// <summary>The server listening on the port, else fallback.</summary>
	public HostAndPort GetHost(int port, HostAndPort fallback)
	{
		ServerMappingInfo info = Find(server => server.connection_port == port);
		return info != null ? info.HostAndPort : fallback;
	}
}
