using System;
using System.Collections.Generic;

/// <summary>
/// A game world the client connects to: its server group, game server address, web API and
/// resource server. The world the client starts on comes from the settings of this machine
/// (GameConstants.PublicServerInfo); AvabelSetting may list more.
/// </summary>
public class ServerInfo
{
	public static ServerInfo currentServerInfo;
	public static ServerInfo gmCurrentServerInfo;

	/// <summary>The world id of the world-wide (WvW) world.</summary>
	public static int s_world_id_0 = 0;
	/// <summary>What a development server's number differs from the live one by.</summary>
	public static int s_develop_server_diff = 1000;

	public int serverID;
	public int serverGroupNo;
	public int worldNo;
	public string name;
	public string ip;
	public string host;
	public int port;
	/// <summary>Base URL of the web API ("http://host:port/").</summary>
	public string domain;
	public string ResourceServerUrl;
	public string ResourceServerDataUrl;
	public ProxyWebSiteCode proxyWebSiteCode;
	public bool isPvpServer;
	public ServerStatus status = new ServerStatus();
	public List<int> playingContents = new List<int>();
	public ServerMappingInfoList serverMappingInfoList = new ServerMappingInfoList();

	/// <summary>Format of the data URL when reached through a proxy ({0}: the data URL).</summary>
	public string ProxyResourceServerDataUrlFormat;
	public bool semiDevelopServer;

	public ServerInfo()
	{
	}

	public ServerInfo(bool isPvpServer, int serverGroupNo, string ip, string host, int port, string resourceServerUrl, string resourceServerDataUrl, string webApiHttpHost, ServerMappingInfoList serverMappingInfoList)
	{
		this.isPvpServer = isPvpServer;
		this.serverGroupNo = serverGroupNo;
		this.worldNo = serverGroupNo;
		this.serverID = serverGroupNo;
		this.ip = ip;
		this.host = host;
		this.port = port;
		ResourceServerUrl = resourceServerUrl;
		ResourceServerDataUrl = resourceServerDataUrl;
		domain = "http://" + webApiHttpHost + "/";
		if (serverMappingInfoList != null)
		{
			this.serverMappingInfoList = serverMappingInfoList;
		}
	}

	public class ServerStatus
	{
		public bool isMaintenance;
		public bool isClosed;
	}

	/// <summary>The game server address a one-off proxy exchange connects to (ServerAPI.EasyPacketChange).</summary>
	public HostAndPort ProxyGameServerHostPort
	{
		get { return new HostAndPort(host, port); }
	}

	/// <summary>The web API entry (domain).</summary>
	public string get_phpUri()
	{
		return domain;
	}

	public bool IsPlayingContents(Enum contents)
	{
		return playingContents.Contains(Convert.ToInt32(contents));
	}

	private static List<ServerInfo> Listed
	{
		get { return AvabelSetting.Instance != null && AvabelSetting.Instance.ServerInfoList != null ? AvabelSetting.Instance.ServerInfoList : new List<ServerInfo>(); }
	}

	/// <summary>The listed world with this server number, else null.</summary>
	public static ServerInfo FindServerInfo(int serverNo)
	{
		return Listed.Find(info => info.serverID == serverNo);
	}

	public static ServerInfo FindServerInfo(string serverNo)
	{
		int no;
		return int.TryParse(serverNo, out no) ? FindServerInfo(no) : null;
	}

	public static bool ContainsWorld(int serverID)
	{
		return FindServerInfo(serverID) != null;
	}

	public static bool IsWvWServer(int serverGroupNo)
	{
		return GameConstants.IsWvWServer(serverGroupNo);
	}

	/// <summary>Makes the listed world of the group chosen in the world menu the current one.</summary>
	public static void OverwriteCurrentServerInfoFromWorldSelectMenu(int serverGroupNo, List<ServerInfo> list)
	{
		ServerInfo chosen = list != null ? list.Find(info => info.serverGroupNo == serverGroupNo) : null;
		if (chosen != null)
		{
			currentServerInfo = chosen;
		}
	}
}
