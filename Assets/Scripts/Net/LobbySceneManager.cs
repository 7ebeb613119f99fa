using System.Collections.Generic;

/// <summary>The lobby (world gateway) state of the session: where the player came from and with which character.</summary>
public static class LobbySceneManager
{
	public static readonly LobbyModelStore lobbyModelStore = new LobbyModelStore();
}

/// <summary>Holds the one lobby model of the session.</summary>
public class LobbyModelStore
{
	readonly LobbyModel model = new LobbyModel();

	public LobbyModel GetLobbyModel()
	{
		return model;
	}
}

/// <summary>The gateway server, the character in use and the characters known per server.</summary>
public class LobbyModel
{
	/// <summary>The character in use (numbers as text, as the gateway gives them).</summary>
	public class Param
	{
		public string playerNo = "0";
		public string characterno = "0";
	}

	/// <summary>A character of the account and the server it belongs to.</summary>
	public class CharacterInfo
	{
		public string characterno;
		public string serverno;
		public string playerno;
	}

	public readonly Param param = new Param();
	public readonly List<CharacterInfo> playerCharacterInfos = new List<CharacterInfo>();

	/// <summary>The server the gateway leads back to.</summary>
	public ServerInfo gateway { get; private set; }

	public void SetGateway(ServerInfo server)
	{
		gateway = server;
	}
}
